/*
 * Holds movement and timing settings assigned in the Inspector: speed, extra scale radius, start
 * and crash frame waits, a multiply value, and state-return and counter flags. Each setting is
 * exposed only through a getter, and this class never reads or changes any of them itself.
 */
using UnityEngine;

public class BlockParent : MonoBehaviour {
	
	public float		MOVE_SPEED;
	public float		EXTRA_SCALE_RADIUS;
	public float		startFrameWait;
	public float		multiplyValue;
	public bool		IsNotDefaultMultiply;
	
	public bool		IsStateReturn;
	
	public bool		IsCounterX;
	public bool		IsCounterY;
	
	public float		clashFrameWait;
	
	public float getMoveSpeed(){ return MOVE_SPEED;}
	public float getExtraScaleRadius(){ return EXTRA_SCALE_RADIUS;}
	
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public float getStartFrameWait(){	return startFrameWait;	}
	public float getMultiplyValue(){	return multiplyValue;	}
	public bool getIsNotDefaultMultiply(){	return IsNotDefaultMultiply;	}
	public bool getIsStateReturn(){	return IsStateReturn;	}
	public bool getIsCounterX(){	return IsCounterX;	}
	public bool getIsCounterY(){	return IsCounterY;	}
	public float getClashFrameWait(){	return clashFrameWait;	}
	
	
}
