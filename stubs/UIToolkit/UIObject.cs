// Stand-in for the UIToolkit library: UIObject, what sprites (UIButton) and texts
// (UITextInstance) share: screen position, depth, scale, alpha, hidden, the pixelsFrom...
// placement calls, the alphaTo/scaleTo/positionTo/positionFromTo animations and destroy.
// Position follows UIToolkit: x = pixels from the left, y = -(pixels from the top), z = depth.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class UIObject
{
	static readonly List<UIObject> live = new List<UIObject>();

	// Host-facing: the live UI objects in creation order (copy it before touching anything).
	public static readonly ReadOnlyCollection<UIObject> all = live.AsReadOnly();

	internal UIToolkit manager;
	Vector3 _position;
	bool destroyed;
	bool centered;

	public Vector3 scale = Vector3.one;
	public float alpha = 1f;
	public bool hidden;

	protected UIObject(UIToolkit manager, Vector3 position)
	{
		this.manager = manager;
		_position = position;
		live.Add(this);
	}

	public Vector3 position
	{
		get { return _position; }
		set { _position = value; }
	}

	public int depth
	{
		get { return (int)_position.z; }
		set { _position.z = value; }
	}

	// Host-facing: shown on screen.
	public bool visible
	{
		get { return !destroyed && !hidden && alpha > 0f; }
	}

	// Sprites have no art here, so no size; texts measure themselves.
	public virtual float width { get { return 0f; } }
	public virtual float height { get { return 0f; } }

	// The scripts reach the placement calls through transform as well.
	public UIObject transform { get { return this; } }

	// From now on the position names the object's centre rather than its top left corner.
	public void centerize()
	{
		centered = true;
	}

	public void pixelsFromTopLeft(int top, int left)
	{
		place(left, top);
	}

	public void pixelsFromTopRight(int top, int right)
	{
		place(Screen.width - right - width, top);
	}

	public void pixelsFromBottomLeft(int bottom, int left)
	{
		place(left, Screen.height - bottom - height);
	}

	public void pixelsFromBottomRight(int bottom, int right)
	{
		place(Screen.width - right - width, Screen.height - bottom - height);
	}

	public void pixelsFromTop(int top)
	{
		place((Screen.width - width) / 2f, top);
	}

	public void pixelsFromBottom(int bottom)
	{
		place((Screen.width - width) / 2f, Screen.height - bottom - height);
	}

	// left and top of the object's top left corner, in pixels.
	void place(float left, float top)
	{
		if (centered)
		{
			left += width / 2f;
			top += height / 2f;
		}
		_position = new Vector3(left, -top, _position.z);
	}

	public UIAnimation alphaTo(float duration, float target, Func<float, float> ease)
	{
		float from = alpha;
		return UIAnimation.start(this, "alpha", duration, ease,
			t => alpha = from + (target - from) * t,
			() => alpha = target);
	}

	public UIAnimation scaleTo(float duration, Vector3 target, Func<float, float> ease)
	{
		Vector3 from = scale;
		return UIAnimation.start(this, "scale", duration, ease,
			t => scale = from + (target - from) * t,
			() => scale = target);
	}

	public UIAnimation positionTo(float duration, Vector3 target, Func<float, float> ease)
	{
		return positionFromTo(duration, _position, target, ease);
	}

	public UIAnimation positionFromTo(float duration, Vector3 from, Vector3 target, Func<float, float> ease)
	{
		if (!destroyed)
			_position = from;
		return UIAnimation.start(this, "position", duration, ease,
			t => _position = from + (target - from) * t,
			() => _position = target);
	}

	public void destroy()
	{
		if (destroyed)
			return;
		destroyed = true;
		live.Remove(this);
		UIAnimation.stopAllOf(this);
	}

	internal bool isDestroyed { get { return destroyed; } }

	internal static void adopt(UIToolkit toolkit)
	{
		foreach (UIObject o in live)
			if (!UIToolkit.alive(o.manager))
				o.manager = toolkit;
	}

	internal static void destroyAllOf(UIToolkit toolkit)
	{
		foreach (UIObject o in live.ToArray())
			if (ReferenceEquals(o.manager, toolkit))
				o.destroy();
	}
}
