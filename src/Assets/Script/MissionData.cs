using UnityEngine;

/// <summary>
///ミッションデータ
///なんかいステージと、なんかいステージの間からミッションを選ぶ
/// </summary>
public class MissionData : MonoBehaviour {

	//最小部屋
	private const  int				minStage				= 1 ;
	/// <summary>
	/// Highest room number; the open-ended ranges and the fallback end both use it.
	/// </summary>
	private const  int				LimitStage				= 65 ;

	//ミッションから飛ぶ部屋ランダム範囲
	private struct MissionRange {

		private int					StartRange ;
		private int					EndRange ;

		//部屋ランダム範囲
		public MissionRange( int _startRange, int _endRange ) {
			StartRange	= _startRange;
			EndRange	= _endRange ;
		}

		//範囲最小値
		public int getStartRange() {
			return StartRange ;
		}

		//範囲最大値
		public int getEndRange() {
			return EndRange ;
		}
	}
	/// <summary>
	/// Indexed by mission id; entry 0 is a placeholder so real ids start at 1.
	/// </summary>
	private static readonly MissionRange[]	MissionRanges= new MissionRange[] {

		new MissionRange(	0,	 0 ),	//0が使われているので、ダミー入れている


		//設定された範囲から、部屋を選ぶ
		new MissionRange(	  1,	5 ),	//  1ー 5
		new MissionRange(	  1,	10),	//  1ー10
		new MissionRange(	  5,	10),	//  5ー10
		new MissionRange(	  5,	15),	//  5ー15
		new MissionRange(	 10,	20),	// 10ー20
		new MissionRange(	 51,	60),	// 51ー60
		new MissionRange(	 20,	30),	// 20ー30
		new MissionRange(	 35,	45),	// 35ー45
		new MissionRange(	 20,	40),	// 20ー40
		new MissionRange(	 35,	65),	// 35ー65
		new MissionRange(	 28,	35),	// 28ー35
		new MissionRange(	 40,	50),	// 40ー50


		new MissionRange(	 10,	LimitStage ),	//10ー65
		new MissionRange(	 15,	LimitStage ),	//15ー65
		new MissionRange(	 20,	LimitStage ),	//20ー65
		new MissionRange(	 25,	LimitStage ),	//25ー65
		new MissionRange(	 30,	LimitStage ),	//30ー65
		new MissionRange(	 35,	LimitStage ),	//35ー65
		new MissionRange(	 40,	LimitStage ),	//40ー65
		new MissionRange(	 45,	LimitStage ),	//45ー65
	} ;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	//範囲指定のミッションの場合の範囲設定
	public int getStartRange( int _id ) {

		// Ids at or past the table length fall back to the full range, 1 to 65; getEndRange
		// mirrors this with LimitStage.
		if( _id >= MissionRanges.Length ) {
			return minStage ;
		}
		return MissionRanges[ _id ].getStartRange() ;
	}

	//範囲指定のミッションの場合の範囲設定
	public int getEndRange( int _id ) {

		if( _id >= MissionRanges.Length ) {
			return LimitStage ;
		}
		return MissionRanges[ _id ].getEndRange() ;
	}
}
