/*
 * Plays the default clip of each Animation in gameOverAnims, skipping entries that are empty or
 * destroyed, which Unity's null comparison catches.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnim_GameOver : UIAnim
{
    public List<Animation> gameOverAnims = new List<Animation>();

    public override void StartAnimation() {
        foreach (Animation anim in gameOverAnims)
        {
            if (anim == null)
            {
                continue;
            }

            anim.Play();
        }
    }
}
