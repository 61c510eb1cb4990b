/*
 * Plays a frame animation on an exSprite, looking up each entry of SpriteName in the sprite's
 * atlas and showing one every INTERVAL seconds, starting from frame 0 in Start. Play restarts from
 * the first frame.
 */
using UnityEngine;
using System.Collections;

public class BlockAnimation : MonoBehaviour {

	public exSprite		exsp;
	public float		INTERVAL;
	private int			motion_id;
	private int			sp_id;
	
	public string[]		SpriteName;
	public bool		IsRoopAnimation;	//trueでループ１回じゃないアニメ
	
	public Vector2[]		SpriteCustomSize;

	// Use this for initialization
	void Start () {
		Play(0);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Play(int _motion_id)	{
		ChangeSpriteMotion(_motion_id);
		StopCoroutine("AnimationLoop");
		StartCoroutine("AnimationLoop");
	}
	
	//アニメーション挙動
	private void setSprite(){	exsp.SetSprite(exsp.atlas, exsp.atlas.GetIndexByName(getSpriteName(sp_id)),false);	exsp.Commit();	}
	/// <summary>
	/// Its flag is never set, so it runs until Play restarts it or the object stops it.
	/// </summary>
	IEnumerator AnimationLoop(){
		bool IsTimerReset = false;
		while(!IsTimerReset){
			if(!IsTimerReset){
				setSprite();
				ChangeSpriteID();
				yield return new WaitForSeconds(INTERVAL);
			}
		}
	}
	private void ChangeSpriteMotion(int _motion_id)	{sp_id		= 0;	motion_id	= _motion_id;}
	/// <summary>
	/// With three names the frames run 0, 1, 2, 0, ... when looping and 0, 1, 2, 2, ... otherwise.
	/// </summary>
	private void ChangeSpriteID(){	int _length = getSpriteNameLength();	sp_id++;	if(sp_id >= _length){		if(!getIsRoopAnimation()){sp_id = _length -1;}else{sp_id = 0;}}}
	
	//getter
	public Vector2 getSpriteCustomSize(int _id){	return SpriteCustomSize[_id];	}
	public string getSpriteName(int _id){	return SpriteName[_id];	}
	public int getSpriteNameLength(){	return SpriteName.Length;	}
	public bool getIsRoopAnimation(){	return IsRoopAnimation;	}
	public float getIINTERVAL(){	return INTERVAL;		}
}
