/*
 * Starts every UIAnim in buttonStart, in list order, when StartButtonAnimation is called; entries
 * are not null-checked.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnim_ButtonStart : MonoBehaviour {
    public List<UIAnim> buttonStart = new List<UIAnim>();

    public void StartButtonAnimation() {
        foreach (UIAnim tmp in buttonStart) {
            tmp.StartAnimation();
        }
    }
}
