// Stand-in for the iTween library's iTweenPath add-on: a component holding a named list of nodes,
// registered by pathName while enabled, so that iTween.MoveTo can follow iTweenPath.GetPath(name).
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable() { paths[pathName] = this; }
	void OnDisable() { iTweenPath p; if (paths.TryGetValue(pathName, out p) && p == this) paths.Remove(pathName); }

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p;
		if (paths.TryGetValue(requestedName, out p)) return p.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists!");
		return null;
	}
}
