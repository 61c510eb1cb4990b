/*
 * Shows a RenderTexture on a quad scaled to a given width and height, fading it in and out with
 * animations on the same object. Hiding clears the texture, resets the scale and disables the
 * renderer.
 */
using UnityEngine;

public class UIBlurPlane : Singleton<UIBlurPlane> {
    MeshRenderer meshrenderer;

    Animation anim;

	void Start () {
        meshrenderer = GetComponent<MeshRenderer>();
        anim = GetComponent<Animation>();
    }

    /// <summary>
    /// Does nothing while the renderer is hidden; otherwise it stops any running fade-in before
    /// playing the fade-out.
    /// </summary>
    public void FadeOut()  {
        if (meshrenderer.enabled) {
            anim.Stop("UI_Anim_BlurFadeIn");
        }

        if (meshrenderer.enabled) {
            anim.Play("UI_Anim_BlurFadeOut");
        }
    }

    /// <summary>
    /// Performs the same reset as ResetTexture.
    /// </summary>
    private void OnCompleteFadeOut()  {  

        transform.localScale = new Vector3(1, 1, 1);
        meshrenderer.material.mainTexture = null;

        meshrenderer.enabled = false;
    }

    public void FadeIn(float w, float h, RenderTexture rt)  {

        // The scale sets the quad's size in local units.
        transform.localScale = new Vector3(w, h, 1);
        meshrenderer.enabled = true;
        meshrenderer.material.mainTexture = rt;

        anim.Play("UI_Anim_BlurFadeIn");
    }

    public void ResetTexture()  {

        transform.localScale = new Vector3(1, 1, 1);
        meshrenderer.material.mainTexture = null;
        meshrenderer.enabled = false;
    }
}
