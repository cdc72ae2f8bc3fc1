// Stand-in for the UIToolkit library: UISwipeDetector, an area that reports swipes through
// onSwipe, and the SwipeDirection enum. The host swipes with swipe(direction) on the detectors
// in UISwipeDetector.all. Detectors belong to the current UIToolkit and go with it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public enum SwipeDirection { left, right, up, down }

public class UISwipeDetector
{
	static readonly List<UISwipeDetector> live = new List<UISwipeDetector>();

	// Host-facing: the live detectors in creation order (copy it before swiping).
	public static readonly ReadOnlyCollection<UISwipeDetector> all = live.AsReadOnly();

	UIToolkit manager;

	public event Action<UISwipeDetector, SwipeDirection> onSwipe;

	UISwipeDetector(UIToolkit manager)
	{
		this.manager = manager;
		live.Add(this);
	}

	// The area and depth do not matter here: the host's swipes reach every detector.
	public static UISwipeDetector create(Rect frame, int depth)
	{
		return new UISwipeDetector(UIToolkit.instance);
	}

	// Host-facing: a swipe in direction.
	public void swipe(SwipeDirection direction)
	{
		if (onSwipe != null)
			onSwipe(this, direction);
	}

	internal static void adopt(UIToolkit toolkit)
	{
		foreach (UISwipeDetector d in live)
			if (!UIToolkit.alive(d.manager))
				d.manager = toolkit;
	}

	internal static void removeAllOf(UIToolkit toolkit)
	{
		live.RemoveAll(d => ReferenceEquals(d.manager, toolkit));
	}
}
