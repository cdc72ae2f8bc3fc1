// Stand-in for the UIToolkit library: Easing, the sinusoidal easing curves the animations use
// (each maps 0..1 to 0..1).
using System;
using UnityEngine;

public static class Easing
{
	public static class Sinusoidal
	{
		public static readonly Func<float, float> easeIn = t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
		public static readonly Func<float, float> easeOut = t => Mathf.Sin(t * Mathf.PI / 2f);
		public static readonly Func<float, float> easeInOut = t => 0.5f * (1f - Mathf.Cos(t * Mathf.PI));
	}
}
