using UnityEngine;

public class CharacterAnimation : MonoBehaviour {

	public string[] SpriteName;
	public bool IsRoopAnimation;
	public float INTERVAL;


	// Use this for initialization
	void Start () {

	}// Start

	// Update is called once per frame
	void Update () {
	
	}// Update

	/// <summary>
	/// スプライト名を返す
	/// </summary>
	public string getSpriteName( int _id ) {

		return SpriteName[_id];

	}// getSpriteName

	/// <summary>
	/// スプライト配列の数を返す
	/// </summary>
	public int getSpriteNameLength() {
		return SpriteName.Length;
	}// getSpriteNameLength

	/// <summary>
	/// アニメーションループのフラグを返す
	/// </summary>
	public bool getIsRoopAnimation() {
		return IsRoopAnimation;
	}// getIsRoopAnimation

	/// <summary>
	/// アニメーション間隔を返す
	/// </summary>
	public float getIINTERVAL() {
		return INTERVAL;
	}// getIINTERVAL

}
