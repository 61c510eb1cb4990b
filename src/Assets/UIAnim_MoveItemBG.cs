/*
 * Grows this object's exSpriteBorder toward 1000 by 2000 from Start, then starts every animation
 * in next.
 */
using UnityEngine;

public class UIAnim_MoveItemBG : UIAnim {
    exSpriteBorder border;

    void Start() {
        border = GetComponent<exSpriteBorder>();

        StartCoroutine(StartMoveIn());
    }

    System.Collections.IEnumerator StartMoveIn()
    {
        float maxHeight = 1000, maxWidth = 2000;
        float speed = 4;

        // Rates are fixed once, so both sides close their gap in about 0.25 s; a height of 200
        // grows by 3200 per second. The loop ends once height reaches 1000, so the final size can
        // be slightly past the target.
        float deltaHeight = (maxHeight - border.height) * speed;
        float deltaWidth = (maxWidth - border.width) * speed;

        while(border.height < maxHeight ) {
            border.height += deltaHeight * Time.deltaTime;
            border.width += deltaWidth * Time.deltaTime;
            border.Commit();
            yield return null ;
        }

        foreach(UIAnim tmp in next) {
            tmp.StartAnimation();
        }
    }
}
