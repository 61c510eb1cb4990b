using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ステージランキング制御.
/// </summary>
public class UI_StageRanking : MonoBehaviour
{
	#region Inspector

	/// <summary>
	/// 自分のセル.
	/// </summary>
    [SerializeField] GameObject m_CellPrefabMe;

	/// <summary>
	/// 友達のセル.
	/// </summary>
    [SerializeField] GameObject m_CellPrefabFriend;

	/// <summary>
	/// スクロールビュー.
	/// </summary>
    [SerializeField] EX2D_ScrollView_Helper m_ScrollView;

	#endregion

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="stage">ステージIdList.</param>
	/// <param name="rankingList">ランキングリスト.</param>
    public void Init(StageModel stage, StageRankingListModel rankingList)
    {
        StartCoroutine(CreateList(stage, rankingList));
    }

	/// <summary>
	/// リスト作成.
	/// </summary>
	/// <returns>The list.</returns>
	/// <param name="stage">ステージIdList.</param>
	/// <param name="rankingList">ランキングリスト.</param>
    IEnumerator CreateList( StageModel stage, StageRankingListModel rankingList )
    {
        FacebookProfileModel myProfile = ModelCacheHelper.LoadFacebookMyProfile();

        var orderedRanking = rankingList.OrderBy( r => r.rank );

        // UI移動待ち
        float moveStartTimer = 0.0f;
        while( moveStartTimer < 0.85f )
        {
            yield return null;
            moveStartTimer += Time.deltaTime;
        }

        foreach( var data in orderedRanking )
        {
            // 1つずつ作る.
            float timer = 0.0f;
            while( timer < 0.09f )
            {
                yield return null;
                timer += Time.deltaTime;
            }
        
            // 作るセルを決める.
            GameObject prefab = m_CellPrefabFriend;
            if( data.facebookAccount == myProfile.uid )
            {
                prefab = m_CellPrefabMe;
            }
            
            // 作る.
            GameObject go = Instantiate( prefab ) as GameObject;
            FriendRankingCell cell = go.GetComponent<FriendRankingCell>();
            cell.Setup( data, stage.limitType );
            
            // 追加.
            m_ScrollView.AddItem( go, true, false );
        }
    }

	/// <summary>
	/// スクロール.
	/// </summary>
	/// <returns>The scroll.</returns>
	/// <param name="inputPosition">移動位置.</param>
	/// <param name="deltaPosition">移動差分.</param>
    public void Scroll( Vector3 inputPosition, Vector3 deltaPosition )
    {
        m_ScrollView.ScrollView.Scroll( inputPosition, deltaPosition );
    }

	/// <summary>
	/// スクロール中かどうかを取得.
	/// </summary>
	/// <value><c>true</c> if this instance is scrolling; otherwise, <c>false</c>.</value>
    public bool IsScrolling
    {
        get
        {
            return m_ScrollView.ScrollView.IsScrolling();
        }
    }
}
