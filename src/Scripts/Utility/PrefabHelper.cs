/*
 * Clones a prefab, renames the copy to the prefab's name so Unity's (Clone) suffix is gone, and,
 * given a parent, attaches it keeping its local transform; the layer overload then sets that layer
 * through the whole copy.
 */
using UnityEngine;

/// <summary>
/// プレハブを親の下に生成する
/// </summary>
public static class PrefabHelper
{
	/// <summary>
	/// プレハブのローカル座標のまま parent の子として生成する
	/// </summary>
	public static GameObject Instantiate(this GameObject prefab, GameObject parent)
	{
		var go = Object.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		if (parent != null)
		{
			parent.transform.AddChild(go.transform, true);
		}
		return go;
	}

	public static GameObject Instantiate(this GameObject prefab, GameObject parent, int layer)
	{
		var go = Instantiate(prefab, parent);
		go.SetLayerRecursively(layer);
		return go;
	}
}
