// Stands in for iTweenPath (iTween's path component): a named list of nodes, found by name for iTween.MoveTo's "path".
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

	void OnEnable() { paths[pathName ?? ""] = this; }
	void OnDisable() { iTweenPath p; if (paths.TryGetValue(pathName ?? "", out p) && p == this) paths.Remove(pathName ?? ""); }

	// The nodes of the enabled path of that name, or null.
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p;
		return paths.TryGetValue(requestedName ?? "", out p) && p != null ? p.nodes.ToArray() : null;
	}
}
