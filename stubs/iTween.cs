// Stand-in for iTween: MoveTo and ScaleAdd add a component to the target that moves or scales it over
// "time" seconds after "delay" along the named ease (linear when none is named), ending exactly on
// the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeInBounce, easeOutBounce }

	Hashtable args;
	bool scale;
	bool begun;
	bool finished;
	float elapsed;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void ScaleAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.scale = scale;
	}

	float Get(string key, float value)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;
	}

	void Update()
	{
		if(finished)
			return;
		elapsed += Time.deltaTime;
		float delay = Get("delay", 0f);
		if(elapsed < delay)
			return;
		if(!begun)
		{
			begun = true;
			from = scale ? transform.localScale : transform.position;
			if(scale)
				to = new Vector3(from.x + Get("x", 0f), from.y + Get("y", 0f), from.z + Get("z", 0f));
			else
				to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
		}
		float t = Math.Min(1f, (elapsed - delay) / Get("time", 1f));
		// With no easetype the move is linear here, while iTween defaults to easeOutExpo. Keys
		// other than x, y, z, time, delay and easetype are ignored.
		EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		float e = ease == EaseType.easeOutBounce ? Bounce(t) : ease == EaseType.easeInBounce ? 1f - Bounce(1f - t) : t;
		// A finished tween stays attached and idle, whereas iTween destroys its component.
		finished = t >= 1f;
		Vector3 v = finished ? to : new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		if(scale)
			transform.localScale = v;
		else
			transform.position = v;
	}

	/// <summary>
	/// Robert Penner's bounce-out curve from 0 to 1.
	/// </summary>
	static float Bounce(float t)
	{
		if(t < 1f / 2.75f)
			return 7.5625f * t * t;
		if(t < 2f / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + .75f;
		if(t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + .9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + .984375f;
	}
}
