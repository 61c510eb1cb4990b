/*
 * Starts a per-frame polling coroutine as soon as the block starts, and can turn an integer event
 * code into equipment calls on the GameBase singleton. The loop keeps running until IsBlockMove
 * becomes true. event_type_val is meant to hold one of EVENT_TYPE's ordinal values, and the
 * serialized text id is exposed as a tutorial message enum.
 */
using UnityEngine;
using System.Collections;
using ex2D;

public class EventBlock : MonoBehaviour {
	/// <summary>
	/// EventAction compares raw ints against these casts, so reordering members changes which
	/// effect a stored value triggers.
	/// </summary>
	private enum EVENT_TYPE{
		MESSAGE_ONLY,
		SLOW_BOMB_EQUIP,
		HINT_LASER_EQUIP,
		YELLOW_EQUIP,
		RED_EQUIP,
		GREEN_EQUIP,
		ALL_BREAKER,
	}
	
	private bool IsBlockMove;
	private bool IsMoveActionChange;
	private bool IsWaitEnd;
	private float vx, vy;
	private exSprite exsp;
	private bool IsClash;
	[TextIdProperty][SerializeField] string m_TextId;

	private bool IsEventActionEnd;
	private bool IsDialogEnd;

	public int event_type_val;

	// Use this for initialization
	void Start () {
		NoMoveAction();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public Message.Common_msg TuorialMessageID { get{ return TextIdPropertyAttribute.ToEnum(m_TextId); } }

	private void NoMoveAction(){
		IsBlockMove = false;
		// Stopping by name first keeps a repeated call from running two NoMove loops at once.
		StopCoroutine("NoMove");
		StartCoroutine("NoMove");
	}
	private IEnumerator NoMove(){
		while(!IsBlockMove){
			if(!GameBase.GetInstance().getIsGamePause() && !IsBlockMove)
			{
			}
			// A zero-second wait still resumes on a later frame, so the loop polls once per frame
			// instead of spinning.
			yield return new WaitForSeconds (0);
		}
	}

	private void EventAction(int _e_type){
		
		switch(_e_type){
			case (int)EVENT_TYPE.MESSAGE_ONLY:
				break;
			case (int)EVENT_TYPE.SLOW_BOMB_EQUIP:
				GameBase.GetInstance().SlowBombInit();
				break;
			case (int)EVENT_TYPE.HINT_LASER_EQUIP:
				GameBase.GetInstance().HintLaserInit();
				break;
			case (int)EVENT_TYPE.YELLOW_EQUIP:
				GameBase.GetInstance().setItemSlot(3,true);
				break;
			case (int)EVENT_TYPE.RED_EQUIP:
				GameBase.GetInstance().setItemSlot(4,true);
				break;
			case (int)EVENT_TYPE.GREEN_EQUIP:
				GameBase.GetInstance().setItemSlot(5,true);
				break;
			// Grants slots 3, 4 and 5 together, the same slots the yellow, red and green cases set
			// one at a time.
			case (int)EVENT_TYPE.ALL_BREAKER:
				GameBase.GetInstance().setItemSlot(3,true);
				GameBase.GetInstance().setItemSlot(4,true);
				GameBase.GetInstance().setItemSlot(5,true);
				break;
			default:
				break;
		}
	}
}
