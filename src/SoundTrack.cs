/*
 * Plays the background music with volume fades and shows a timed music credit. startSoundTrack,
 * fadeScoreSoundTrack and stopSoundTrack all work through the static instance set in Start, so
 * Start must have run first. Each keeps its volume fade in the fade field so the next call can
 * stop it before starting another.
 */
using UnityEngine;
using System.Collections;

public class SoundTrack : MonoBehaviour {
	static	SoundTrack	instance;

	public	string	TrackName;
	public	string	TrackArtist;
	public	float		timer = 4.0f;
	public	float		volumeMax = 0.15f;

	UIText	DS18;
	UITextInstance	soundTrackCredit;
	IEnumerator	fade;

	// Use this for initialization
	void Start () {
		instance = this;
		DS18 = new UIText("DroidSans18","DroidSans18.png");

	}

	public	static	void	startSoundTrack() {
		// Stopping every coroutine keeps two fades from driving the volume at once; the credit of
		// an earlier start goes with its coroutine.
		instance.StopAllCoroutines();
		if (instance.soundTrackCredit != null) instance.soundTrackCredit.destroy();

		instance.audio.volume = 0f;
		instance.audio.Play();
		instance.StartCoroutine(instance.fade = instance.FadeAudio(instance.timer,0f, instance.volumeMax));
		instance.StartCoroutine(instance.displayCredits());
	}

	public	static	void	fadeScoreSoundTrack() {
		// Only the running fade stops, so the credit still fades out and goes.
		instance.StopCoroutine(instance.fade);
		float	start = instance.audio.volume;
		instance.StartCoroutine(instance.fade = instance.FadeAudio(0.8f, start, 0.4f));
	}

	public	static	void	stopSoundTrack() {
		instance.StopCoroutine(instance.fade);
		float	start = instance.audio.volume;
		instance.StartCoroutine(instance.fade = instance.FadeAudio(0.8f, start , 0f));
	}

	/// <summary>
	/// Each step, i grows by deltaTime/timer and the volume is lerped from start to end, so the
	/// fade takes about timer seconds. The loop ends once i passes 1.
	/// </summary>
	IEnumerator    FadeAudio(float timer, float start, float end)
	{
	    float i = 0.0f;
	    float step = 1.0f / timer;
	    while (i <= 1.0f)
	    {
	        i += step * Time.deltaTime;
	        audio.volume = Mathf.Lerp(start, end, i);
	        yield return new WaitForSeconds(step * Time.deltaTime);
	    }
	}

	/// <summary>
	/// The credit turns invisible at once. After a 2 s wait it fades in over 2 s and is held until
	/// 4 s after the fade-in began. It then fades out over 2 s and is destroyed.
	/// </summary>
	IEnumerator	displayCredits() {
		soundTrackCredit = DS18.addTextInstance("Music: " + TrackName + " by " + TrackArtist,0,0,1,18);

		soundTrackCredit.pixelsFromBottomLeft(20,20);
		soundTrackCredit.alphaTo(0.01f, 0f, Easing.Sinusoidal.easeInOut);
		yield return new WaitForSeconds(2f);
		soundTrackCredit.alphaTo(2f, 1f, Easing.Sinusoidal.easeOut);
		yield return new WaitForSeconds(4f);
		UIAnimation ani = soundTrackCredit.alphaTo(2f, 0f, Easing.Sinusoidal.easeIn);
		ani.onComplete = delegate() {
			soundTrackCredit.destroy();
		};
	}
}
