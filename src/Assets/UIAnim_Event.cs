/*
 * Two hooks: HideAnimationEnd disables the BoxCollider and deactivates the object, and OnCollider
 * re-enables the collider.
 */
using UnityEngine;

public class UIAnim_Event : MonoBehaviour {
    void HideAnimationEnd() {
        GetComponent<BoxCollider>().enabled = false;
        gameObject.SetActive(false);
    }

    void OnCollider() {
        GetComponent<BoxCollider>().enabled = true;
    }
}
