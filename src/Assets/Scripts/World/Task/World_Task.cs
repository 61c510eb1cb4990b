using System.Collections;

/// <summary>
/// ワールドマップを開いた時の演出の一段
/// </summary>
public abstract class World_Task
{
	protected World_MapRoot mMap;

	protected World_Task(World_MapRoot map)
	{
		mMap = map;
	}

	/// <summary>
	/// 演出の始まりに画面の中央に置くステージ（0 ならなし）
	/// </summary>
	public virtual int StartingStage
	{
		get { return 0; }
	}

	/// <summary>
	/// 演出の前にマップを整える
	/// </summary>
	public virtual void Prepare()
	{
	}

	public abstract IEnumerator Execute(EX2D_GUIController gui);
}
