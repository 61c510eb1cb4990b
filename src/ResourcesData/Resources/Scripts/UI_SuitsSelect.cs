/*
 * Runs a three-slot suit carousel with a money gauge. Init sorts the suits by cost and starts from
 * the last chosen suit if the player can afford it, else from the cheapest. It then builds icons
 * for up to two suits on each side and places the current one and its two neighbours on the left,
 * centre and right anchors. Each Next or Prev press starts a coroutine that slides the icons one
 * slot and then shifts that window, while mIndex and the labels and gauge change at once.
 * SelectedSuits stores the chosen id in LastEquipment, which the next Init reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UI_SuitsSelect : MonoBehaviour
{
	/// <summary>
	/// The texture is returned through the callback, not as a return value; createIcon passes the
	/// suit id and applies the texture to the icon's Cell_SuitsIcon if it has one.
	/// </summary>
	public interface IIconProvider
	{
		void RequestIcon(int suitsId, System.Action<Texture2D> callback);
	}
	
	/// <summary>
	/// getAnchor maps each value to one of the three non-iPad anchor transforms.
	/// </summary>
	private enum IconPosition
	{
		LEFT = 0,
		CENTER = 1,
		RIGHT = 2,
	}
	
	// UI
	[SerializeField] private EX2D_Button m_ButtonNextSuits;
	[SerializeField] private EX2D_Button m_ButtonPrevSuits;
	[SerializeField] private EX2D_Label m_LabelSuitsName;
	[SerializeField] private EX2D_Label m_LabelSuitsDescription;
	[SerializeField] private GameObject m_PrefabSuitsIcon;
	[SerializeField] private Transform m_SuitsAnchorLeft;
	[SerializeField] private Transform m_SuitsAnchorCenter;
	[SerializeField] private Transform m_SuitsAnchorRight;
	[SerializeField] private Transform m_SuitsAnchorLeft_iPad;
	[SerializeField] private Transform m_SuitsAnchorCenter_iPad;
	[SerializeField] private Transform m_SuitsAnchorRight_iPad;
	
	// View
	private IIconProvider mIconProvider;
	/// <summary>
	/// Keyed by position in the sorted mSuitsList, not by suit id; it holds only the icons inside
	/// the current window.
	/// </summary>
	private Dictionary<int, Transform> mIcons = new Dictionary<int, Transform>();
	
	// Data
	private int mIndex;
	/// <summary>
	/// Sorted by ascending cost in Init; mIndex points into this array.
	/// </summary>
	private EquipmentModel[] mSuitsList;
	
	/// <summary>
	/// Static, so it outlives this component: the SelectedSuits getter writes it and Init reads it,
	/// with 0 meaning no earlier choice.
	/// </summary>
	public static int LastEquipment = 0;
	private const float TRANSITION_TIME = 0.1f;
	
	public UIMoneyGage m_MoneyGage;
	[System.Serializable]
	public class UIMoneyGage
	{
		public exSpriteBorder m_GageMoney;
		public exSpriteBorder m_GageChangeMoney;
		public EX2D_Label m_HaveMoneyText;
		public EX2D_Label m_ConsumptionText;
		private int limitMoney;
		private int nowMoney;

		/// <summary>
		/// GetLimit picks the smallest of these tiers that is at least the player's money, and that
		/// tier is used as the gauge's full scale.
		/// </summary>
		private const int limitLevelFirst = 10000;
		private const int limitLevelSecond = 50000;
		private const int limitLevelTird = 100000;
		private const int limitLevelFourth = 200000;
		private const int limitLevelFifth = 300000;
		private const int limitLevelSix = 500000;

		private int suitsCost;
		private float nowMoneyPercent;
		private float costPercent;
			public exSpriteBorder m_GageFront;
			public exSpriteBorder m_GageBG;
		/// <summary>
		/// Width of a completely full bar; both bars are scaled against it.
		/// </summary>
		private float MaxGageLength = 1672.0f;
		/// <summary>
		/// Order matters: ChangeHaveMoney sets nowMoneyPercent, and ChangeCost then uses it to
		/// place the cost bar at the end of the money bar.
		/// </summary>
		public void ChangeGage(int cost)
		{
			nowMoney = ModelCacheHelper.GetUser().my.money;
			limitMoney = GetLimit();
			suitsCost = cost;

			ChangeHaveMoney();
			ChangeCost();
			ChangeLabel();
		}

		/// <summary>
		/// Example: money 30000 fails the 10000 test and passes 50000, so the limit is 50000. Above
		/// 500000 the user's diamondLimit is used instead.
		/// </summary>
		private int GetLimit()
		{
			if(nowMoney <= limitLevelFirst) return limitLevelFirst;
			if(nowMoney <= limitLevelSecond) return limitLevelSecond;
			if(nowMoney <= limitLevelTird) return limitLevelTird;
			if(nowMoney <= limitLevelFourth) return limitLevelFourth;
			if(nowMoney <= limitLevelFifth) return limitLevelFifth;
			if(nowMoney <= limitLevelSix) return limitLevelSix;
			return ModelCacheHelper.GetUser().diamondLimit;
		}

		private void ChangeHaveMoney()
		{
			m_GageMoney.enabled = true;
			
			// Shows the money left after buying. If the suit costs more than the player has, it
			// shows all current money instead. Example: money 8000, cost 3000, limit 10000 gives
			// 1672*5000/10000 = 836.
			float nowGems = nowMoney - suitsCost < 0 ? nowMoney : nowMoney-suitsCost;
			nowGems = Mathf.Max(nowGems, 0);
			nowMoneyPercent = MaxGageLength * nowGems / limitMoney;
			// A 1-unit minimum keeps the bar from having zero width; it is hidden below when money
			// is 0 or less.
			nowMoneyPercent = Mathf.Max(nowMoneyPercent, 1);

			m_GageMoney.width = nowMoneyPercent;
			m_GageMoney.Commit();
			
			if(nowMoney <= 0)
			{
				m_GageMoney.enabled = false;
			}
		}

		private void ChangeCost()
		{
			m_GageChangeMoney.enabled = true;
			
			float fLocalPos = m_GageMoney.transform.localPosition.x;
			// Starts the cost bar where the money bar ends, using the money bar's width times its
			// x scale.
			m_GageChangeMoney.transform.SetLocalX(fLocalPos + (nowMoneyPercent*m_GageMoney.scale.x));
			
			// Example: cost 3000, limit 10000 gives 501.6; it is never narrower than 3.
			costPercent = MaxGageLength * suitsCost / limitMoney;
			costPercent = Mathf.Max(costPercent, 3);
			m_GageChangeMoney.width = costPercent;

			// A free suit hides the bar. The bar is also hidden after Commit when the cost is more
			// than the player's money.
			if(suitsCost <= 0)
			{
				m_GageChangeMoney.enabled = false;
			}
			m_GageChangeMoney.Commit();

			if(suitsCost > nowMoney)
			{
				m_GageChangeMoney.enabled = false;
			}
		}

		private void ChangeLabel()
		{
			// bOver turns the money text red when the suit cannot be afforded.
			bool bOver = nowMoney - suitsCost < 0;
			m_HaveMoneyText.text = nowMoney.ToString()+"/"+limitMoney.ToString();
			m_HaveMoneyText.color = bOver ? Color.red : Color.white;
			
			// A cost of 3000 is shown as "-3000", and a cost of zero as "FREE".
			m_ConsumptionText.text = suitsCost > 0 ? ( suitsCost*-1 ).ToString() : "FREE";
			m_ConsumptionText.color = suitsCost > 0 ? new Color(0.99607843f, 0.80784315f, 0.15686275f) : Color.white;
		}
	}
		
	// Data
	public void Init(IIconProvider iconProvider, EquipmentModel[] equipments)
	{
		mIconProvider = iconProvider;
		
		// 値段でソート
		this.mSuitsList = equipments.OrderBy((e) => e.cost).ToArray();
		this.mIndex = 0;
		
		if (this.mSuitsList.Length > 0)
		{
			// 前回選択していたスーツを現在の所持金で購入できる場合に限ってそこから開始
			if (LastEquipment > 0)
			{
				// Searches for the last chosen id. If it is not found, mIndex stays 0.
				for (int i = this.mSuitsList.Length - 1; i >= 0; i--)
				{
					EquipmentModel equipment = this.mSuitsList[i];
					if (equipment.id == LastEquipment)
					{
						this.mIndex = i;
						break;
					}
				}
			}
			
			// 現在の所持金では購入できなければ最初の一着から開始する
			int myMoney = ModelCacheHelper.GetUser().my.money;
			// Runs only for a non-empty list, so indexing is safe. It falls back to the cheapest
			// suit when the restored one costs more than the player has.
			if (this.mSuitsList[this.mIndex].cost > myMoney)
			{
				this.mIndex = 0;
			}
		}
		
		// アイコンを用意
		int start = Mathf.Max(0, this.mIndex - 2);
		int end = Mathf.Min(this.mSuitsList.Length - 1, this.mIndex + 2);
		for (int i = start; i <= end; i++)
		{
			IconPosition pos = IconPosition.CENTER;
			if (i < this.mIndex)
			{
				pos = IconPosition.LEFT;
			}
			if (i > this.mIndex)
			{
				pos = IconPosition.RIGHT;
			}
			
			this.createIcon(i, pos);
		}
		
		// createIcon leaves icons inactive, so these calls show and light only the current suit
		// and its two neighbours. The icons two away stay hidden, ready for the next slide.
		this.setIconTo(this.mIndex + 1, IconPosition.RIGHT);
		this.setIconVisibility(this.mIndex + 1, true);
		this.setIconLightness(this.mIndex + 1, false);
		
		this.setIconTo(this.mIndex, IconPosition.CENTER);
		this.setIconVisibility(this.mIndex, true);
		this.setIconLightness(this.mIndex, true);
		
		this.setIconTo(this.mIndex - 1, IconPosition.LEFT);
		this.setIconVisibility(this.mIndex - 1, true);
		this.setIconLightness(this.mIndex - 1, false);
		
		this.updateSuits(this.mIndex);
		
		// もう進めない方向のボタンは無効化しておく
		if (this.mIndex >= this.mSuitsList.Length - 1)
		{
			this.m_ButtonNextSuits.Disable();
		}
		if (this.mIndex <= 0)
		{
			this.m_ButtonPrevSuits.Disable();
		}
		
		// スーツが１着のみならボタンのアニメーションを止めておく
		if (equipments.Length <= 1)
		{
			this.m_ButtonNextSuits.GetComponentInChildren<Animation>().Stop();
			this.m_ButtonPrevSuits.GetComponentInChildren<Animation>().Stop();
		}

		// Starts an endless alpha pulse on the cost bar, first from 1 to 0 over 0.5 s.
		// CompleteGageFlash keeps it going.
		GageFlash(1.0f, 0,0.5f);
	}
	/// <summary>
	/// Has a side effect: reading it records the suit id in LastEquipment. It needs a non-empty
	/// list.
	/// </summary>
	public EquipmentModel SelectedSuits
	{
		get
		{
			EquipmentModel selected = this.mSuitsList[this.mIndex];
			LastEquipment = selected.id;
			return selected;
		}
	}
	
	// Event
	public bool OnButtonPressed(EX2D_Button iButton)
	{
		if (iButton == null)
		{
			return false;
		}
		
		// The button states are worked out for the index after the move. Example: 4 suits, mIndex
		// 1 moving to 2 leaves Next on (2 < 3) and Prev on. The coroutine saves these states,
		// turns both buttons off, and restores them after the slide.
		if (iButton == this.m_ButtonNextSuits)
		{
			this.m_ButtonNextSuits.IsEnabled = ((this.mIndex + 1) < (this.mSuitsList.Length - 1));
			this.m_ButtonPrevSuits.IsEnabled = ((this.mIndex + 1) > 0);
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_SUIT_CHANGE_A, 9999, false);
			
			// Gets the old index. The coroutine runs up to its first yield before mIndex++
			// happens.
			this.StartCoroutine(this.transitionNextIcon(this.mIndex));
			
			this.mIndex++;
			this.updateSuits(this.mIndex);
			return true;
		}
		else if (iButton == this.m_ButtonPrevSuits)
		{
			this.m_ButtonNextSuits.IsEnabled = ((this.mIndex - 1) < (this.mSuitsList.Length - 1));
			this.m_ButtonPrevSuits.IsEnabled = ((this.mIndex - 1) > 0);
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_SUIT_CHANGE_B, 9999, false);
			
			this.StartCoroutine(this.transitionPrevIcon(this.mIndex));
			
			this.mIndex--;
			this.updateSuits(this.mIndex);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Ignores out-of-range indices, such as on an empty list.
	/// </summary>
	private void updateSuits(int index)
	{
		if (index < 0 || index >= this.mSuitsList.Length)
		{
			return;
		}
		
		this.m_LabelSuitsName.text = this.mSuitsList[index].name;
		this.m_LabelSuitsDescription.text = this.mSuitsList[index].desc;
				m_MoneyGage.ChangeGage(mSuitsList[index].cost);
	}
	
	private void GageFlash (float fromValue, float toValue, float time)
	{
		// iTween calls UpdateGageFlash by name on each step with the current value, then calls
		// CompleteGageFlash on this object.
		iTween.ValueTo (this.gameObject, iTween.Hash (
			"from", fromValue,
			"to", toValue,
			"time", time,
			"onupdate", "UpdateGageFlash",
			"easeType", iTween.EaseType.linear,
			"oncomplete", "CompleteGageFlash",
			"oncompletetarget", this.gameObject
			));
	}

	private void UpdateGageFlash (float param){
		
		Color col = m_MoneyGage.m_GageChangeMoney.color;
		// Changes only the alpha and keeps the bar's colour.
		col.a = param;
		m_MoneyGage.m_GageChangeMoney.color = col;
		
		m_MoneyGage.m_GageChangeMoney.Commit ();
	}
	
	public void CompleteGageFlash (){
		// Alternates two tweens: if alpha ended at 0 or 0.2 it rises to 1 over 1 s, and if it
		// ended at 1 it drops to 0.2 over 0.25 s, then repeats.
		float nowAlpha = m_MoneyGage.m_GageChangeMoney.color.a;
		if (nowAlpha > 0.5f) {
			GageFlash (1.0f, 0.2f, 0.25f);
		} else {
			GageFlash (0.2f, 1.0f, 1);
		}
	}

	private int AfterGemNum (int nowGems, int consumeGems){
		return nowGems - consumeGems;
	}

	/// <summary>
	/// center is the index before the move. The left icon is hidden, and the right and centre icons
	/// slide one slot left. After the wait, the icon at center+2 is shown (it was already placed at
	/// RIGHT). Then center-2 is destroyed and center+3 is created hidden. Example: center 2
	/// destroys 0 and creates 5.
	/// </summary>
	private IEnumerator transitionNextIcon(int center)
	{
		// アニメーション中はボタンを無効に
		bool enableNext = this.m_ButtonNextSuits.IsEnabled;
		bool enablePrev = this.m_ButtonPrevSuits.IsEnabled;
		this.m_ButtonNextSuits.IsEnabled = false;
		this.m_ButtonPrevSuits.IsEnabled = false;
		
		this.setIconVisibility(center - 1, false);
		this.moveIconTo(center + 1, IconPosition.CENTER, TRANSITION_TIME);
		this.moveIconTo(center, IconPosition.LEFT, TRANSITION_TIME);
		this.setIconLightness(center, false);
		
		yield return new WaitForSeconds(TRANSITION_TIME);
		
		this.setIconLightness(center + 1, true);
		
		this.setIconVisibility(center + 2, true);
		this.setIconLightness(center + 2, false);
		
		this.destroyIcon(center - 2);
		this.createIcon(center + 3, IconPosition.RIGHT);
		
		// ボタン状態を戻す
		this.m_ButtonNextSuits.IsEnabled = enableNext;
		this.m_ButtonPrevSuits.IsEnabled = enablePrev;
	}
	
	/// <summary>
	/// Mirror of transitionNextIcon. Example: center 3 destroys 5 and creates 0.
	/// </summary>
	private IEnumerator transitionPrevIcon(int center)
	{
		// アニメーション中はボタンを無効に
		bool enableNext = this.m_ButtonNextSuits.IsEnabled;
		bool enablePrev = this.m_ButtonPrevSuits.IsEnabled;
		this.m_ButtonNextSuits.IsEnabled = false;
		this.m_ButtonPrevSuits.IsEnabled = false;
		
		this.setIconVisibility(center + 1, false);
		this.moveIconTo(center - 1, IconPosition.CENTER, TRANSITION_TIME);
		this.moveIconTo(center, IconPosition.RIGHT, TRANSITION_TIME);
		this.setIconLightness(center, false);
		
		yield return new WaitForSeconds(TRANSITION_TIME);
		
		this.setIconLightness(center - 1, true);
		
		this.setIconVisibility(center - 2, true);
		this.setIconLightness(center - 2, false);
		
		this.destroyIcon(center + 2);
		this.createIcon(center - 3, IconPosition.LEFT);
		
		// ボタン状態を戻す
		this.m_ButtonNextSuits.IsEnabled = enableNext;
		this.m_ButtonPrevSuits.IsEnabled = enablePrev;
	}
	
	private Transform getAnchor(IconPosition pos)
	{
		switch (pos)
		{
		case IconPosition.LEFT:
			return this.m_SuitsAnchorLeft;
		case IconPosition.CENTER:
			return this.m_SuitsAnchorCenter;
		case IconPosition.RIGHT:
			return this.m_SuitsAnchorRight;
		}
		// Reached only for a value outside the three cases.
		return null;
	}
	
	private void setIconTo(int index, IconPosition pos)
	{
		if (index < 0 || index >= this.mSuitsList.Length || !this.mIcons.ContainsKey(index))
		{
			return;
		}
		
		Transform icon = this.mIcons[index];
		Transform anchor = this.getAnchor(pos);
		
		// Puts the icon under the anchor's parent and copies the anchor's local position and
		// scale, so it lands exactly on the anchor.
		icon.parent = anchor.parent;
		icon.localPosition = anchor.localPosition;
		icon.localScale = anchor.localScale;
	}
	
	private void moveIconTo(int index, IconPosition pos, float time)
	{
		if (index < 0 || index >= this.mSuitsList.Length || !this.mIcons.ContainsKey(index))
		{
			return;
		}
		
		Transform icon = this.mIcons[index];
		Transform anchor = this.getAnchor(pos);
		
		// Reparents at once so the tween runs in the anchor's local space ("isLocal") and the icon
		// ends on the anchor.
		icon.parent = anchor.parent;
		iTween.MoveTo(icon.gameObject,
			iTween.Hash("position", anchor.localPosition, "time", time, "isLocal", true)
		);
		iTween.ScaleTo(icon.gameObject,
			iTween.Hash("scale", anchor.localScale, "time", time)
		);
	}
	
	private void setIconVisibility(int index, bool visible)
	{
		if (index < 0 || index >= this.mSuitsList.Length || !this.mIcons.ContainsKey(index))
		{
			return;
		}
		
		this.mIcons[index].gameObject.SetActive(visible);
	}
	
	private void setIconLightness(int index, bool light)
	{
		if (index < 0 || index >= this.mSuitsList.Length || !this.mIcons.ContainsKey(index))
		{
			return;
		}
		
		// Color.gray * 0.5 also halves alpha, but alpha is replaced below with each sprite's own
		// value, so only the tint changes.
		Color color = light ? Color.white : Color.gray * 0.5f;
		Transform icon = this.mIcons[index];
		
		var sprites = icon.gameObject.GetComponentsInChildren<exSprite>();
		foreach (var sprite in sprites)
		{
			color.a = sprite.color.a;
			sprite.color = color;
			sprite.Commit();
		}
		
		var borders = icon.gameObject.GetComponentsInChildren<exSpriteBorder>();
		foreach (var border in borders)
		{
			color.a = border.color.a;
			border.color = color;
			border.Commit();
		}
	}
	
	private void createIcon(int index, IconPosition pos)
	{
		// Skips indices that already have an icon, so Add below never gets a duplicate key.
		if (index < 0 || index >= this.mSuitsList.Length || this.mIcons.ContainsKey(index))
		{
			return;
		}
		
		GameObject icon = GameObject.Instantiate(this.m_PrefabSuitsIcon) as GameObject;
		
		icon.name = index.ToString();
		icon.SetActive(false);
		this.transform.AddChild(icon.transform, true);
		
		if (this.mIconProvider != null)
		{
			int suitsId = this.mSuitsList[index].id;
			Cell_SuitsIcon symbol = icon.GetComponent<Cell_SuitsIcon>();
			// The callback captures symbol, so a late texture still goes to this icon's component.
			this.mIconProvider.RequestIcon(suitsId, (texture) => {
				if (symbol != null)
				{
					symbol.SetTexture(texture);
				}
			}
			);
		}
		
		this.mIcons.Add(index, icon.transform);
		this.setIconTo(index, pos);
	}
	
	private void destroyIcon(int index)
	{
		if (index < 0 || index >= this.mSuitsList.Length || !this.mIcons.ContainsKey(index))
		{
			return;
		}
		
		Transform icon = this.mIcons[index];
		this.mIcons.Remove(index);
		// Removes the dictionary entry before destroying, so later index lookups skip this slot.
		GameObject.Destroy(icon.gameObject);
	}
}
