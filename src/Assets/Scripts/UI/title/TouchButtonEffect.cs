/*
 * Each frame, unless a GameBase singleton exists, spawns prefabButton wherever a touch ended.
 */
using UnityEngine;

public class TouchButtonEffect : MonoBehaviour {
	public GameObject prefabButton;		// プレハブ
	public Camera		dialogCam;		// カメラ

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Singleton<GameBase>.Instance != null)
			return;

		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Ended)
			{
				TouchEffect(touch.position);
			}
		}
	}

	// エフェクト
	private void TouchEffect(Vector3 touchPos)
	{
		// タッチ位置生成(スクリーン座標からカメラの座標へ変更,アスペクト考慮)
		Vector3 vecTouchPos = dialogCam.ScreenToViewportPoint(touchPos);
		// Centres viewport coordinates on 0 and scales them by the orthographic width and height:
		// with size 5 and aspect 1.5, viewport x 0.75 gives 0.25 x 15 = 3.75.
		vecTouchPos.x -= 0.5f;
		vecTouchPos.y -= 0.5f;
		vecTouchPos.x *= (dialogCam.orthographicSize * dialogCam.aspect) * 2;
		vecTouchPos.y *= (dialogCam.orthographicSize) * 2;
		
		// 生成したオブジェクトを取得する
		GameObject work = Instantiate(prefabButton) as GameObject;
		// UIの作成位置（カメラの位置）
		vecTouchPos.z = prefabButton.transform.localPosition.z;
		work.transform.localPosition = vecTouchPos;
	}
}
