/*
 * A singleton that holds alert filter state. It switches the AlertEffect object together with its
 * flag. During pause it hides that object without clearing the flag, so unpausing brings it back.
 * It stores two alert flags for callers and spawns BasicAlert prefabs through GameBase.
 * ResetAllFilter clears the flags, turns the effect off, and destroys the stored BasicAlert
 * object.
 */
using UnityEngine;

public class FilterController : Singleton<FilterController> {

	public GameObject AlertEffect;
	private bool IsAlertEffect;

	private bool IsAlert_1;
	private bool IsAlert_2;

	private GameObject BasicAlertObj;
	public GameObject[] BasicAlerts;
	
	void Start () {
	
	}

	void Update () {
	
	}

	// AlertEffect
	// ===============================================================================

	public bool getIsAlertEffect() {
		return IsAlertEffect;
	}

	public void EnableAlertEffect(bool _IsEnable) {
		IsAlertEffect = _IsEnable;
		AlertEffect.SetActive(_IsEnable);
	}

	// ポーズ中にフィルタを置いておけるわけねえだろ！
	// という事でカットアウトしています
	public void PauseCutFilter(bool _IsCut) {

		// Only the object's active state changes here; IsAlertEffect keeps its value, so the
		// effect comes back only if it was enabled.
		if (_IsCut) {
			if (getIsAlertEffect()) {
				AlertEffect.SetActive (false);
			}
		} else {
			if (getIsAlertEffect()) {
				AlertEffect.SetActive (true);
			}
		}
	}

	public void ResetAllFilter() {
		Destroy(BasicAlertObj);

		IsAlert_2 = false;
		IsAlert_1 = false;
		EnableAlertEffect(false);
	}

	// Alert1
	// ===============================================================================

	public void setIsAlert_1(bool _isAlert) {
		IsAlert_1 = _isAlert;
	}

	public bool getIsAlert_1() {
		return IsAlert_1;
	}

	// Alert2
	// ===============================================================================

	public void setIsAlert_2(bool _isAlert) {

		IsAlert_2 = _isAlert;
    }

	public bool getIsAlert_2() {
		return IsAlert_2;
	}

	// BasicAlert
	// ===============================================================================

	public void PlayBasicAlert(int _efNO) {
		// _efNO indexes BasicAlerts. The returned object replaces any earlier reference in
		// BasicAlertObj.
		BasicAlertObj = Singleton<GameBase>.GetInstance().GameBase_Instantiate_GameObject(BasicAlerts[_efNO], gameObject.transform, 0f, 0f, -200f, 1f, 1f, 1f, "BasicAlert");
	}
}
