/*
 * Signals the end of a sequence by setting animEnd to 1 on the EX2D_GUIController that
 * GetComponentInParents returns.
 */
using UnityEngine;

public class UIAnim_AnimEnd : UIAnim
{
    public override void StartAnimation() {
        EX2D_GUIController guiController = gameObject.GetComponentInParents<EX2D_GUIController>();

        guiController.animEnd = 1;
    }
}
