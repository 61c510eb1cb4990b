/*
 * Forwards StartAnimation to StartStar on the Menu_Result of this same object, which is found in
 * Start.
 */
using UnityEngine;

public class UIAnim_StartResultRankStar : UIAnim {
    Menu_Result resultController;

    void Start () {
        resultController = GetComponent<Menu_Result>();
    }

    public override void StartAnimation()
    {
        resultController.StartStar();
    }
}
