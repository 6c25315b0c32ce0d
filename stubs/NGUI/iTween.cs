// Stand-in for iTween.ValueTo: eases a value over scaled time and sends it to the named method each frame, ending on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad }

	float from, to, duration, elapsed;
	string onupdate;
	EaseType ease;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.duration = Convert.ToSingle(args["time"]);
		tween.onupdate = (string)args["onupdate"];
		tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(1f, elapsed / duration);
		if (ease == EaseType.easeInOutQuad)
			t = t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
		gameObject.SendMessage(onupdate, from + (to - from) * t);
		if (elapsed >= duration)
			Destroy(this);
	}
}
