/*
 * Keeps at most one box under this stage point: each spawn first destroys the current box, then
 * creates one from the closed or opened prefab through its Instantiate extension, with this object
 * and its layer.
 */
using UnityEngine;

/// <summary>
/// ステージポイントに報酬BOXを出す
/// </summary>
public class World_PresentBox : MonoBehaviour
{
	[SerializeField] private GameObject m_ClosedBoxPrefab;
	[SerializeField] private GameObject m_OpenedBoxPrefab;

	private GameObject mBox;

	public void SpawnClosedBox()
	{
		spawn(m_ClosedBoxPrefab);
	}

	public void SpawnOpenedBox()
	{
		spawn(m_OpenedBoxPrefab);
	}

	public void DestroyBox()
	{
		if (mBox != null)
		{
			Destroy(mBox);
			// Clearing the reference means a second DestroyBox call does nothing.
			mBox = null;
		}
	}

	private void spawn(GameObject prefab)
	{
		DestroyBox();
		mBox = prefab.Instantiate(gameObject, gameObject.layer);
	}
}
