// Stand-in for the UIToolkit library: UIToolkit, the scene's UI manager (the scripts' MCTGUI).
// It owns the buttons made with it and the texts and swipe detectors made while it is the
// current instance; its Update runs every UIAnimation, and destroying it removes what it owns.
using System.Collections.Generic;
using UnityEngine;

public class UIToolkit : MonoBehaviour
{
	// The latest toolkit to wake up.
	public static UIToolkit instance;

	static readonly List<UIToolkit> live = new List<UIToolkit>();

	void Awake()
	{
		instance = this;
		live.Add(this);
		// UI made while no toolkit was up belongs to the first one that comes.
		UIObject.adopt(this);
		UISwipeDetector.adopt(this);
	}

	// Only the current instance ticks, so the animations run once a frame.
	void Update()
	{
		if (ReferenceEquals(instance, this))
			UIAnimation.tickAll(Time.deltaTime);
	}

	void OnDestroy()
	{
		live.Remove(this);
		UIObject.destroyAllOf(this);
		UISwipeDetector.removeAllOf(this);
		if (ReferenceEquals(instance, this))
			instance = live.Count > 0 ? live[live.Count - 1] : null;
	}

	internal static bool alive(UIToolkit toolkit)
	{
		return toolkit;
	}
}
