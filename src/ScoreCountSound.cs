/*
 * Lets any code start or stop this object's audio through static calls, using the instance stored
 * in Start.
 */
using UnityEngine;

public class ScoreCountSound : MonoBehaviour
{
	private static ScoreCountSound instance;
	
	void Start ()
    {
        instance = this;
    }
	
	public static void startCountSound ()
	{
		instance.audio.Play();
	}
	
	public static void stopCountSound ()
	{
		instance.audio.Stop();
	}
}
