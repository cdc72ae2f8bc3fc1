// Stand-in for the iTween library: MoveTo, RotateTo (each angle the shortest way), AudioTo,
// FadeTo and the camera fade (CameraFadeAdd/From/To/Destroy), with Hash for the arguments.
// Each tween is an iTween component on its object that runs over "time" seconds (linearly, the
// "easetype" is ignored), sets the exact end value, sends "oncomplete" to "oncompletetarget"
// and removes itself. A new tween of the same name or kind on an object replaces the old one.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static readonly List<iTween> running = new List<iTween>();

	static GameObject cameraFade;
	static float fadeAlpha;

	// Host-facing: the camera fade's alpha, or null when there is no fade object.
	public static float? cameraFadeAlpha
	{
		get { return alive(cameraFade) ? fadeAlpha : (float?)null; }
	}

	GameObject target;
	string kind;
	string tweenName;
	float duration;
	float elapsed;
	string onComplete;
	GameObject onCompleteTarget;
	bool done;

	Vector3 fromVector, toVector;
	float fromValue, toValue;
	Renderer[] fadeRenderers;
	float[] fadeFrom;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, "move", args);
		if (tween == null)
			return;
		tween.fromVector = target.transform.position;
		tween.toVector = (Vector3)args["position"];
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, "rotate", args);
		if (tween == null)
			return;
		tween.fromVector = target.transform.eulerAngles;
		tween.toVector = (Vector3)args["rotation"];
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, "audio", args);
		if (tween == null)
			return;
		AudioSource source = target.audio;
		tween.fromValue = alive(source) ? source.volume : 0f;
		tween.toValue = number(args, "volume", 1f);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		iTween tween = launch(target, "fade", Hash("alpha", alpha, "time", time));
		if (tween == null)
			return;
		tween.fadeRenderers = target.GetComponentsInChildren<Renderer>();
		tween.fadeFrom = new float[tween.fadeRenderers.Length];
		for (int i = 0; i < tween.fadeRenderers.Length; i++)
			tween.fadeFrom[i] = tween.fadeRenderers[i].material.color.a;
		tween.toValue = alpha;
	}

	// Makes the camera fade object (clear) or returns the one already up.
	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		if (!alive(cameraFade))
		{
			cameraFade = new GameObject("iTween Camera Fade");
			fadeAlpha = 0f;
		}
		return cameraFade;
	}

	// Jumps the fade to "amount" and tweens it back to where it was.
	public static void CameraFadeFrom(Hashtable args)
	{
		if (!alive(cameraFade))
			return;
		float was = fadeAlpha;
		fadeAlpha = number(args, "amount", 1f);
		iTween tween = launch(cameraFade, "camerafade", args);
		tween.fromValue = fadeAlpha;
		tween.toValue = was;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		if (!alive(cameraFade))
			return;
		iTween tween = launch(cameraFade, "camerafade", args);
		tween.fromValue = fadeAlpha;
		tween.toValue = number(args, "amount", 1f);
	}

	public static void CameraFadeDestroy()
	{
		if (!alive(cameraFade))
			return;
		foreach (iTween tween in running.ToArray())
			if (ReferenceEquals(tween.target, cameraFade))
				tween.stop();
		Destroy(cameraFade);
		cameraFade = null;
	}

	// Adds the tween component after removing any tween it replaces.
	static iTween launch(GameObject target, string kind, Hashtable args)
	{
		if (!alive(target))
			return null;
		string name = args["name"] as string;
		foreach (iTween old in running.ToArray())
		{
			if (!alive(old))
				running.Remove(old);
			else if (ReferenceEquals(old.target, target) && (old.kind == kind || (name != null && old.tweenName == name)))
				old.stop();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.target = target;
		tween.kind = kind;
		tween.tweenName = name;
		tween.duration = number(args, "time", 1f);
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
		running.Add(tween);
		return tween;
	}

	void Update()
	{
		if (done)
			return;
		elapsed += Time.deltaTime;
		// The small allowance keeps float sums of frame times from costing an extra frame.
		float t = duration > 0f && elapsed + 0.0001f < duration ? Mathf.Clamp01(elapsed / duration) : 1f;
		apply(t);
		if (t < 1f)
			return;
		stop();
		if (!string.IsNullOrEmpty(onComplete) && alive(onCompleteTarget))
			onCompleteTarget.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
	}

	// Sets the value t of the way along; at 1 exactly the end value.
	void apply(float t)
	{
		bool end = t >= 1f;
		switch (kind)
		{
			case "move":
				target.transform.position = end ? toVector : Vector3.Lerp(fromVector, toVector, t);
				break;
			case "rotate":
				target.transform.eulerAngles = end ? toVector : new Vector3(
					Mathf.LerpAngle(fromVector.x, toVector.x, t),
					Mathf.LerpAngle(fromVector.y, toVector.y, t),
					Mathf.LerpAngle(fromVector.z, toVector.z, t));
				break;
			case "audio":
				AudioSource source = target.audio;
				if (alive(source))
					source.volume = end ? toValue : Mathf.Lerp(fromValue, toValue, t);
				break;
			case "fade":
				for (int i = 0; i < fadeRenderers.Length; i++)
				{
					Renderer r = fadeRenderers[i];
					if (!alive(r))
						continue;
					Color color = r.material.color;
					color.a = end ? toValue : Mathf.Lerp(fadeFrom[i], toValue, t);
					r.material.color = color;
				}
				break;
			case "camerafade":
				fadeAlpha = end ? toValue : Mathf.Lerp(fromValue, toValue, t);
				break;
		}
	}

	void stop()
	{
		done = true;
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy()
	{
		done = true;
		running.Remove(this);
	}

	static float number(Hashtable args, string key, float fallback)
	{
		object value = args[key];
		return value == null ? fallback : Convert.ToSingle(value);
	}

	static bool alive(UnityEngine.Object o)
	{
		return o;
	}
}
