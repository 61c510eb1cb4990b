/*
 * Displays a given integer as decimal text on its label.
 */
using UnityEngine;

public class UI_Badge : MonoBehaviour
{
    [SerializeField] private EX2D_Label m_Label;

    public void SetNum( int num ) {
        m_Label.text = num.ToString();
    }
}
