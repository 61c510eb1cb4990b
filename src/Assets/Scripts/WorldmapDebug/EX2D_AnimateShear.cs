/*
 * Each frame copies m_Scale and m_Shear onto the exSprite on this GameObject and commits it; the
 * component removes itself at Start if there is no exSprite.
 */
using UnityEngine;


public class EX2D_AnimateShear : MonoBehaviour
{
    private exSprite m_sprite;
    
    public Vector2 m_Scale = Vector2.one;
    public Vector2 m_Shear = Vector2.zero;

    void Start()
    {
        exSprite sprite = gameObject.GetComponent<exSprite>();
        if(sprite == null)
        {
            Destroy(this);
            return;
        }
        else
        {
            m_sprite = sprite;
        }
    }
    void Update()
    {
        // A disabled sprite is left untouched.
        if (m_sprite == null || m_sprite.enabled == false)
        {
            return;
        }
        m_sprite.scale = m_Scale;
        m_sprite.shear = m_Shear;         
        m_sprite.Commit();
    }
}
