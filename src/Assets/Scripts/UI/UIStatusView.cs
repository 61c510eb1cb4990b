/*
 * Fills a player status panel. Assigning StatusModel writes the cleared-stage count, star totals
 * and rates, one-shot count, name and play days, and starts a clock label. Assigning FacebookName
 * instead shows a friend's name and photo, looked up by uid in the cached friend list. The name,
 * the photo and the no-name layout all depend on whether a Facebook account is connected.
 */
using System.Collections;
using System.Linq;
using UnityEngine;


public class UIStatusView : MonoBehaviour {

	[SerializeField] 
	private EX2D_Label refName; //名前

	[SerializeField] 
	private EX2D_Label refStageNum; //クリアしたステージ数

	[SerializeField] 
	private EX2D_Label refStar_TotalNum; //全星取得数

	[SerializeField] 
	private EX2D_Label refStar_Persent_Total;	//全星取得率

	[SerializeField] 
	private EX2D_Label refStar_Persent_1;		//星１取得率

	[SerializeField] 
	private EX2D_Label refStar_Persent_2;		//星２取得率

	[SerializeField] 
	private EX2D_Label refStar_Persent_3;		//星３取得率

	[SerializeField] 
	private EX2D_Label refOneShotCount;		//ワンショットクリア回数

	[SerializeField] 
	private EX2D_Label refPlayTimeDays;		//プレイ時間

	[SerializeField] 
	private EX2D_Label refPlayTimeHour;		//プレイ時間

	[SerializeField] 
	private GameObject refNameObject;	// Nameオブジェクト

	[SerializeField] 
	private GameObject refStageObject;	// ステージオブジェクト

	[SerializeField] 
	private GameObject refStarObject;	// スターオブジェクト

	[SerializeField] 
	private GameObject refOneShotObject;	// ワンショットオブジェクト

	[SerializeField] 
	private GameObject refTimeObject;	// プレイ時間オブジェクト

	[SerializeField] 
	private Vector3 refNonNameStagePoint;	// ネームがない時のステージ座標

	[SerializeField] 
	private Vector3 refNonNameStarPoint;	// ネームがない時のスター座標

	[SerializeField] 
	private Vector3 refNonNameOneShotPoint;	// ネームがない時のワンショット座標




	public UserStatusModel StatusModel{
		set { 
			SetStageClearedNum(value.stageId);
			SetStar(value);
			SetOneShot(value.oneShotCount);
			// The name is handled only when the model's products list is non-empty; otherwise the
			// layout and the name object are left as they are.
			SetName(value.products.Count != 0, value.id);

			SetPlayTime(value.elapsedDays);
		}
	}

	// クリアステージ数表示
	private void SetStageClearedNum(int stageNum)
	{
		refStageNum.text = stageNum.ToString();
	}

	private void SetStar(UserStatusModel model)
	{
		refStar_TotalNum.text = GetStarTotalStr(model.totalStarCount, model.maxStarCount);
		refStar_Persent_Total.text = GetStarRateStr(model.totalStarRate);
		refStar_Persent_1.text = GetStarRateStr(model.star1Rate);
		refStar_Persent_2.text = GetStarRateStr(model.star2Rate);
		refStar_Persent_3.text = GetStarRateStr(model.star3Rate);
	}

	private string GetStarTotalStr(int count, int max)
	{
		return count.ToString() + "/" + max.ToString();
	}

	/// <summary>
	/// F0 rounds to a whole number, so 66.6 becomes "67%".
	/// </summary>
	private string GetStarRateStr(float val)
	{
		return val.ToString("F0") + "%";
	}
	private string GetStarRateStr(int val)
	{
		return val.ToString() + "%";
	}


	//ワンショットクリア回数
	private void SetOneShot(int oneShotCount)
	{
		refOneShotCount.text = oneShotCount.ToString();
	}

	
	// 名前取得 & 表示
	private void SetName(bool myName, int id)
	{
		if(!myName)
			return;
		
		// フェイスブック名表示
		if(API_UserConnectFacebook.IsConnected)
		{
			SetMyName(id);
			SetMyPicture();
			return;
		}
		
		// Without a Facebook connection, the stage, star and one-shot blocks move to the positions
		// set for a panel without a name, and the name object is hidden.
		ChangeNonNameLayout();
		refNameObject.SetActive(false);
	}

	// 名前取得 & 表示
	private void SetMyName(int id)
	{
		// SetName calls this only while connected, so the fallback text is not reached from there.
		refName.text = API_UserConnectFacebook.IsConnected ? ModelCacheHelper.LoadFacebookMyProfile().name : "NightBird X";
	}

	private void SetMyPicture()
	{
		if(!API_UserConnectFacebook.IsConnected)
			return;

		GetComponentInChildren<EX2D_FacebookPhoto>()
			.Refresh(ModelCacheHelper.LoadFacebookMyProfile().uid);
	}

	private void ChangeNonNameLayout()
	{
		refStageObject.transform.localPosition = refNonNameStagePoint;
		refStarObject.transform.localPosition = refNonNameStarPoint;
		refOneShotObject.transform.localPosition = refNonNameOneShotPoint;
	}


	public string FacebookName{
		set {
			if(!API_UserConnectFacebook.IsConnected) {
				refNameObject.SetActive(false);
				return;
			}

			SetFriendName(value);
			SetFriendPicture(value);
		}
	}

	// フェイスブック友達の名前
	private void SetFriendName(string uid)
	{
		FacebookProfileListModel profs = ModelCacheHelper.GetFacebookFriendsProfile();
		FacebookProfileModel prof = profs.FirstOrDefault(f => f.uid == uid);
		
		// A uid missing from the cached list leaves the name text unchanged, while the photo is
		// still refreshed with that uid.
		if(prof == null)
			return;

		// フェイスブック名
		refName.text = prof.name;
	}

	private void SetFriendPicture(string uid)
	{
		GetComponentInChildren<EX2D_FacebookPhoto>().Refresh(uid);
	}



	//プレイ時間
	private void SetPlayTime(int days)
	{
		refPlayTimeDays.text = CheckPlural(days);

		StartCoroutine(SetTimer(days));
	}

	/// <summary>
	/// Shows the device's current time of day, updated every 0.45 s, rather than an elapsed time;
	/// the loop ends once the object is inactive in the hierarchy.
	/// </summary>
	private IEnumerator SetTimer(int days)
	{
		while(gameObject.activeInHierarchy)
		{
			refPlayTimeHour.text = System.DateTime.Now.ToLongTimeString();
			yield return new WaitForSeconds(0.45f);
		}
		
		yield break;
	} 

	private string CheckPlural(int days)
	{
		// Only 2 or more is plural: 0 and 1 give "0 Day" and "1 Day", and 3 gives "3 Days".
		string word = days < 2 ? " Day" :" Days";
		return days.ToString() + word;
	}
}
