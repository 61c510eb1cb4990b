/*
 * On Awake, additively loads the Common scene unless an object tagged Common already exists. This
 * keeps a single copy, provided that scene contains a tagged object.
 */
using UnityEngine;

public class LoadCommonObjects : MonoBehaviour {

	private const string COMMON_TAG = "Common";
	private const string COMMON_SCENE = "Common";
	
	void Awake()
	{
		//å±éã¿ã°æ¢å­ç¢ºèª
		GameObject common = GameObject.FindWithTag(COMMON_TAG);

		if( common == null)
		{
			//å±ééç¯ãå³ãã¨ã­ã¼ã
			Application.LoadLevelAdditive(COMMON_SCENE);
		}
	}
}
