/*
 * Lets a quick swipe that begins on this object's collider close the menu. While the finger drags,
 * the group transform follows half of its offset, and it springs back when the touch ends. A drag
 * counts only while closeflag has been set by TouchInit's raycast, and only for about half a
 * second of movement. After that, tracking stops until the next touch.
 */
using UnityEngine;
using System.Diagnostics;

public class UISwipeClose : MonoBehaviour {
    public MenuBase menu;
    Vector3 initPos;
    Vector3 movedPos;
    bool closeflag;
    public Transform gruppe;
    Vector3 goalPos;
    Vector3 goalInitPos;
    /// <summary>
    /// Times the gaps between Moved events; touchTimer adds them up in seconds.
    /// </summary>
    Stopwatch sw = new Stopwatch();
    double touchTimer;

    void Start () {
        goalInitPos = goalPos = gruppe.localPosition;
    }

    void Update() {
        if(Input.touchCount > 0) {
            // Only the first touch is read.
            if(Input.GetTouch(0).phase == TouchPhase.Began) {
                TouchInit();
            } else if(Input.GetTouch(0).phase == TouchPhase.Moved) {
                if (!closeflag) {
                    return;
                }

                Vector3 mousePos = Vector3.zero;

                sw.Stop();
                // ParamInit stops and resets the stopwatch, so the first Moved adds zero. After
                // that, each Moved adds the time since the previous one.
                touchTimer += sw.Elapsed.TotalMilliseconds / 1000;
                sw.Reset();
                sw.Start();

                if(touchTimer < 0.5) {
                    mousePos = Input.GetTouch(0).position;
                    // Past 140 pixels from the start point, OnTouchMoved is called on every Moved
                    // frame that stays beyond that distance.
                    if((mousePos - initPos).magnitude > 140f) {
                        menu.OnTouchMoved();
                    }
                } else {
                    ParamInit();
                    closeflag = false;
                    initPos = Vector3.zero;
                    return;
                }

                // Uses half the finger offset: dragging 200 pixels right sets the goal 100 units
                // right of its rest position.
                goalPos.x = goalInitPos.x + (mousePos - initPos).x / 2;
                goalPos.y = goalInitPos.y + (mousePos - initPos).y / 2;
            } else if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended) {
                ParamInit();
            }
        }

        // Moves 60% of the remaining distance each frame, so the group eases toward the goal and
        // back to rest.
        gruppe.localPosition = Vector3.Lerp(gruppe.localPosition, goalPos, 0.6f);
    }

    private void ParamInit() {
        goalPos = goalInitPos;
        // Takes the current touch as the new start point, so a touch must be present.
        initPos = Input.GetTouch(0).position;
        closeflag = false;
        sw.Stop();
        sw.Reset();
        touchTimer = 0;
    }

    private void TouchInit() {
        closeflag = false;
        Ray ray = menu.GUICamera.ScreenPointToRay(Input.GetTouch(0).position);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, 1000f)) {
            // Compares GameObject names, so a hit on any object with the same name also counts.
            if(hit.collider.gameObject.name == this.gameObject.name)
            {
                ParamInit();
                closeflag = true;
            }
        }
    }
}
