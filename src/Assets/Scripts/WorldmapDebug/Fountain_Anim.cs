/*
 * Keeps a fountain sprite and its splashes tied to the height of the first exSpriteBorder in
 * fountainArray. Each frame, every SplashMove falls from half that height and restarts below zero,
 * and anim is placed at half the height. A chain of height methods passes control by assigning
 * move. It rises to maxHeight, holds, dips to marginHeight and back three times, falls to
 * minHeight, holds, and rises again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Fountain_Anim : MonoBehaviour
{
    public float upSpeed;
    float upAcc;
    public float downSpeed;
    float stopTimer;
    public List<exSpriteBorder> fountainArray = new List<exSpriteBorder>();

    public List<SplashMove> splashList = new List<SplashMove>();

    float minHeight = 168;
    float maxHeight = 400;

    float marginHeight = 360;

    public float stopMaxTime = 0.5f;
    System.Action move;

    float crossFadespeed = 1.0f;

    Color changeColor = Color.white;

    System.Action alpha;

    public float startWaitTime;

    public exSprite anim;

    int marginIndex = 0;

    Vector3 fountainPos;
    // Use this for initialization
    void Start()
    {
        foreach(exSpriteBorder fount in fountainArray)
        {
            fount.GetComponent<Animation>().Stop();
        }
        alpha = FountainAplhaOut;
        foreach(SplashMove splash in splashList)
        {
            // Needs fountainArray non-empty and every entry carrying an Animation component.
            splash.Init(fountainArray[0].height);
        }
    }
    // Update is called once per frame
    void Update()
    {
        moveSplash();
        MoveFountain();

    }
    /// <summary>
    /// Called by Fountain_Anim_Controller to replay the clips that Start stopped.
    /// </summary>
    public void AnimStart()
    {
        foreach(exSpriteBorder fount in fountainArray)
        {
            fount.GetComponent<Animation>().Play();
        }
    }

    void FountainUp()
    {
        float height = fountainArray[0].height;
        upAcc++;
        // The rise is 232 × (upSpeed + upAcc) × deltaTime, and upAcc grows by one per call, so it
        // accelerates. With upSpeed 1 and deltaTime 0.02, the first call adds 9.28 and the second
        // adds 13.92.
        height += (maxHeight - minHeight) * (upSpeed + upAcc)* Time.deltaTime;
        if(height > maxHeight)
        {
            upAcc = 0;
            height = maxHeight;
            move = FountainTopStop;
        }

        foreach(exSpriteBorder fount in fountainArray)
        {
            fount.height = height;
        }
        
    }
    void FountainTopStop()
    {
        stopTimer += Time.deltaTime;
        // The hold at the top is a fixed 0.5 seconds, while the hold at the bottom uses
        // stopMaxTime.
        if (stopTimer >= 0.5f)
        {
            stopTimer = 0;
            move = FountainTopMarginDown;
        }
    }
    void FountainTopMarginDown()
    {
        float height = fountainArray[0].height;
        // Drops 40 units per second, and each pass below 360 counts one dip. FountainTopMarginUp
        // climbs back at 40 per second, and once marginIndex reaches 3 it hands over to
        // FountainDown and resets the count.
        height += (marginHeight - maxHeight) * Time.deltaTime;
        if (height < marginHeight)
        {
            height = marginHeight;
            move = FountainTopMarginUp;

            marginIndex++;
        }

        foreach (exSpriteBorder fount in fountainArray)
        {
            fount.height = height;
        }
    }
    void FountainTopMarginUp()
    {
        float height = fountainArray[0].height;
        height +=  (maxHeight - marginHeight) * Time.deltaTime;
        if (height > maxHeight)
        {
            height = maxHeight;
            if(marginIndex < 3)
                move = FountainTopMarginDown;
            else
            {
                move = FountainDown;
                marginIndex = 0;
            }
        }

        foreach(exSpriteBorder fount in fountainArray)
        {
            fount.height = height;
        }
    }
    void FountainDown()
    {
        float height = fountainArray[0].height;
        // Falls at 232 × downSpeed units per second and clamps at minHeight.
        height += (minHeight - maxHeight) * downSpeed * Time.deltaTime;
        if(height < minHeight)
        {
            height = minHeight;
            move = FountainStop;
        }
        foreach (exSpriteBorder fount in fountainArray)
        {
            fount.height = height;
        }
    }
    void FountainStop()
    {
        stopTimer += Time.deltaTime;
        if (stopTimer >= stopMaxTime)
        {
            stopTimer = 0;
            move = FountainUp;
        }
    }

    void FountainAplhaOut()
    {

    }

    void FountainAlphaIn()
    {

    }



    void moveSplash()
    {
        foreach (SplashMove splah in splashList)
        {
            splah.Move(fountainArray[0].height);
        }
    }

    void MoveFountain()
    {
        float fountHeight = fountainArray[0].height ;

        fountainPos = anim.transform.localPosition;
        // A height of 400 places anim at y 198.
        fountainPos.y = fountHeight / 2 - 2;

        anim.transform.localPosition = fountainPos;

    }


    [Serializable]
    public class SplashMove
    {
        public Transform splash;

        float deltaMove = 1;

        public void Move(float height)
        {

            Vector3 pos = splash.localPosition;
            pos.y += deltaMove * Time.deltaTime;
            // deltaMove grows by 0.1 per frame, not per second, so the fall slows at a rate tied
            // to frame rate.
            deltaMove += 0.1f;
            splash.localPosition = pos;

            if (Check())
            {
                Init(height);
            }
        }

        internal void Init(float height)
        {
            // With a height of 168, halfHeight is 74 and deltaMove is between -148 and -74 per
            // second, so the splash starts at y 74 and moves down.
            float halfHeight = height * 0.5f - 10;
            
            deltaMove = -halfHeight * (UnityEngine.Random.value + 1 );
            Vector3 pos = splash.localPosition;
            splash.localPosition = new Vector3(pos.x, halfHeight, -1);
        }

        bool Check()
        {
            return splash.localPosition.y < 0;
        }

    }
}
