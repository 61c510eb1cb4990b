/*
 * Plain UnityEngine.Object holder for a stage ID and test values.
 */
using UnityEngine;

public class TutorialGameInfo : Object 
{
	public int stageID = 0;

	// --テスト用パラメータ
	public int 		testID = 0;
	public string   testStr = string.Empty;
}
