// A small working replacement of the iTween tween script (not the original): MoveTo, RotateTo and
// ValueTo with time, delay, linear or easeInOutSine easing, onupdate and oncomplete. Each tween is
// a component on its object that advances every frame and removes itself when it ends.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine }

	enum Kind { Move, Rotate, Value }

	Kind kind;
	Hashtable args;
	float time = 1f;
	float delay;
	float elapsed;
	bool launched;
	EaseType ease = EaseType.linear;
	Vector3 from, to;

	/// <summary>Pairs of key and value; keys are matched in any case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	/// <summary>Ends every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype")) tween.ease = (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true);
	}

	static Vector3 Point(object value, bool rotation)
	{
		Transform t = value as Transform;
		if (t) return rotation ? t.eulerAngles : t.position;
		return (Vector3)value;
	}

	/// <summary>Steps from a to b by the shorter way round.</summary>
	static float Angle(float a, float b, float e)
	{
		float diff = ((b - a) % 360f + 540f) % 360f - 180f;
		return a + diff * e;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!launched) {
			launched = true;
			switch (kind) {
				case Kind.Move: from = transform.position; to = Point(args["position"], false); break;
				case Kind.Rotate: from = transform.eulerAngles; to = Point(args["rotation"], true); break;
				default: from.x = Convert.ToSingle(args["from"]); to.x = Convert.ToSingle(args["to"]); break;
			}
		}
		float p = time > 0f ? Mathf.Clamp((elapsed - delay) / time, 0f, 1f) : 1f;
		float e = ease == EaseType.easeInOutSine ? (float)(1.0 - Math.Cos(Math.PI * p)) * 0.5f : p;
		switch (kind) {
			case Kind.Move: transform.position = Vector3.Lerp(from, to, e); break;
			case Kind.Rotate: transform.eulerAngles = new Vector3(Angle(from.x, to.x, e), Angle(from.y, to.y, e), Angle(from.z, to.z, e)); break;
			default:
				if (args.Contains("onupdate")) SendMessage((string)args["onupdate"], from.x + (to.x - from.x) * e);
				break;
		}
		if (p >= 1f) {
			Destroy(this);
			if (args.Contains("oncomplete")) SendMessage((string)args["oncomplete"]);
		}
	}
}
