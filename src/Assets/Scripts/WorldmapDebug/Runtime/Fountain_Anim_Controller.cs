/*
 * Starts fountains in sequence every 0.25 seconds: first center, then the front of animListL and
 * animListR together, removing each one started. The component destroys itself once animListL is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fountain_Anim_Controller : MonoBehaviour
{

    public Fountain_Anim center = null;
    public List<Fountain_Anim> animListL = new List<Fountain_Anim>();
    public List<Fountain_Anim> animListR = new List<Fountain_Anim>();
    float timer;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(animListL.Count == 0)
        {
            Destroy(this);
            return;
        }

        timer += Time.deltaTime;

        if (timer > 0.25f)
        {
            // Subtracting rather than zeroing keeps the overshoot, so a timer of 0.3 leaves 0.05
            // toward the next step.
            timer-=0.25f;
            if( center != null)
            {
                center.AnimStart();
                center = null;
                return;
            }
            animListL[0].AnimStart();
            animListL.RemoveAt(0);
            // animListR needs at least as many entries as animListL.
            animListR[0].AnimStart();
            animListR.RemoveAt(0);
        }
    }
}
