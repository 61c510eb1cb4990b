using UnityEngine;

public class CopyRoom : MonoBehaviour {

	public int copyStage;
	public int copyRoom;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public  int  getCopyStage(){
		return copyStage;
	}
	
	public int getCopyRoom(){
		return copyRoom;
	}
}
