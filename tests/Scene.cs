// What the tests share to stand a scene up: a fresh world, the scene's camera and touch reader, and
// serialized references filled as a scene file fills them.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityHost;

public static class Scene
{
	// A new world with its own data folder; the billing plugin's events keep no handlers of earlier tests.
	public static void Fresh()
	{
		Host.Reset(Directory.CreateTempSubdirectory("game").FullName);
		foreach (FieldInfo f in typeof(GoogleIABManager).GetFields(BindingFlags.Public | BindingFlags.Static))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
	}

	// The main camera looking down +z from z = -10, and the MouseUpdate that feeds Mouse from it.
	public static Camera Camera()
	{
		GameObject cam = new GameObject("camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		new GameObject("mouse").AddComponent<MouseUpdate>().layerMask = -1;
		return cam.camera;
	}

	// Every empty serialized reference of a game component gets an object of its own (named after
	// the field, with a box collider) inside the component's part of the scene, three levels deep.
	public static void Fill(Component c, int depth = 0)
	{
		Transform under = depth <= 1 ? c.transform : c.transform.parent;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false))
				continue;
			if (typeof(IList).IsAssignableFrom(t) && !t.IsArray) { f.SetValue(c, Activator.CreateInstance(t)); continue; }
			if (t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract))
				continue;
			GameObject go = new GameObject(f.Name, typeof(BoxCollider));
			go.transform.parent = under;
			Component v = t == typeof(GameObject) ? null : go.GetComponent(t) ?? go.AddComponent(t);
			f.SetValue(c, t == typeof(GameObject) ? go : (object)v);
			if (v is MonoBehaviour && t.Assembly == typeof(EditionManager).Assembly && depth < 3)
				Fill(v, depth + 1);
		}
	}
}
