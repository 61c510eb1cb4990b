/*
 * GetComponentInParents checks the object itself, then each ancestor, returning the nearest match
 * or null; SetLayerRecursively sets the layer on the object and, depth first, on every descendant.
 */
using UnityEngine;

public static class GameObjectExtension
{
	/// <summary>
	/// 自分から親をたどって最初に見つかったコンポーネントを返す
	/// </summary>
	public static T GetComponentInParents<T>(this GameObject go) where T : Component
	{
		for (var t = go.transform; t != null; t = t.parent)
		{
			var component = t.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	public static void SetLayerRecursively(this GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			child.gameObject.SetLayerRecursively(layer);
		}
	}
}
