// Stand-in for the UIToolkit library: UIAnimation, one property of a UI object moving to a
// target over time with an easing. UIToolkit's Update ticks the running ones in the order they
// started; at the end the exact target is set and onComplete is called. A new animation of the
// same property on the same object takes the old one's place (the old one never completes).
using System;
using System.Collections;
using System.Collections.Generic;

public class UIAnimation
{
	static readonly List<UIAnimation> running = new List<UIAnimation>();

	public Action onComplete;

	readonly UIObject target;
	readonly string property;
	readonly float duration;
	readonly Func<float, float> ease;
	readonly Action<float> step;
	readonly Action finish;
	float elapsed;
	bool isRunning;

	UIAnimation(UIObject target, string property, float duration, Func<float, float> ease, Action<float> step, Action finish)
	{
		this.target = target;
		this.property = property;
		this.duration = duration;
		this.ease = ease;
		this.step = step;
		this.finish = finish;
	}

	internal static UIAnimation start(UIObject target, string property, float duration, Func<float, float> ease, Action<float> step, Action finish)
	{
		UIAnimation animation = new UIAnimation(target, property, duration, ease, step, finish);
		// An animation of a destroyed object is over before it starts.
		if (target.isDestroyed)
			return animation;
		foreach (UIAnimation old in running.ToArray())
			if (ReferenceEquals(old.target, target) && old.property == property)
				old.stop();
		animation.isRunning = true;
		running.Add(animation);
		return animation;
	}

	// Waits (yield return ani.chain()) until the animation is over: completed, replaced or its
	// object destroyed.
	public IEnumerator chain()
	{
		while (isRunning)
			yield return null;
	}

	void stop()
	{
		isRunning = false;
		running.Remove(this);
	}

	void tick(float deltaTime)
	{
		elapsed += deltaTime;
		// The small allowance keeps float sums of frame times from costing an extra frame.
		if (duration > 0f && elapsed + 0.0001f < duration)
		{
			float t = elapsed / duration;
			step(ease != null ? ease(t) : t);
			return;
		}
		finish();
		stop();
		if (onComplete != null)
			onComplete();
	}

	internal static void tickAll(float deltaTime)
	{
		foreach (UIAnimation animation in running.ToArray())
			if (animation.isRunning)
				animation.tick(deltaTime);
	}

	internal static void stopAllOf(UIObject target)
	{
		foreach (UIAnimation animation in running.ToArray())
			if (ReferenceEquals(animation.target, target))
				animation.stop();
	}
}
