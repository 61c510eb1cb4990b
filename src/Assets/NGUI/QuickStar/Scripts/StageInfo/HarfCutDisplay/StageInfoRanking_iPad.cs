using UnityEngine;
using Message;

/// <summary>
/// ランキング画面のiPad版：
/// </summary>
public class StageInfoRanking_iPad : MonoBehaviour {

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake () {
	
	}
}
