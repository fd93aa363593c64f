// Stand-in for the iTween plugin: each tween is a component on its object that moves it (to a
// position or along a path of straight segments, at a steady pace) or fades its SpriteRenderer's
// colour on scaled time, then sends oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	bool isColor, begun;
	float elapsed;
	Vector3[] nodes;
	Color fromColor;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().args = args;
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.isColor = true;
	}

	public static void Stop(GameObject target)
	{
		target.components.RemoveAll(c => c is iTween);
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	float Number(string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	/// <summary>
	/// Keys this stub never reads, such as easetype or oncompleteparams, have no effect here, while
	/// the iTween plugin eases the motion and passes oncompleteparams with the oncomplete message.
	/// </summary>
	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0f);
		if (elapsed < delay) return;
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (!begun) {
			begun = true;
			if (!isColor) nodes = args.ContainsKey("path") ? (Vector3[])args["path"] : new[] { transform.position, (Vector3)args["position"] };
			if (sprite != null) fromColor = sprite.color;
		}
		float time = Number("time", 1f);
		float t = time > 0 ? Math.Min(1f, (elapsed - delay) / time) : 1f;
		if (!isColor) transform.position = PointOnPath(nodes, t);
		else if (sprite != null) sprite.color = Color.Lerp(fromColor, (Color)args["color"], t);
		if (t < 1f) return;
		gameObject.components.Remove(this);
		if (args.ContainsKey("oncomplete")) {
			GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}

	static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		float left = percent * Enumerable.Range(1, path.Length - 1).Sum(i => (path[i] - path[i - 1]).magnitude);
		for (int i = 1; i < path.Length; i++) {
			float length = (path[i] - path[i - 1]).magnitude;
			if (left <= length && length > 0) return Vector3.Lerp(path[i - 1], path[i], left / length);
			left -= length;
		}
		return path[path.Length - 1];
	}
}

/// <summary>
/// A named path of world-space nodes, found by GetPath among the scene's active objects.
/// </summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		foreach (GameObject g in Engine.scene) {
			iTweenPath path = g.GetComponent<iTweenPath>();
			if (path != null && path.pathName == requestedName && g.activeInHierarchy) return path.nodes.ToArray();
		}
		return null;
	}
}
