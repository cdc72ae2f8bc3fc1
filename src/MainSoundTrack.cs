/*
 * Plays the attached audio with volume fades and shows a timed credit line naming the track and
 * artist. startSoundTrack and stopSoundTrack each cancel running coroutines before starting a new
 * fade, so a stop during a fade-in continues from the current volume. The most recently awakened
 * instance is kept in a static field so the static isSoundTrackPlaying can read its flag.
 */
using UnityEngine;
using System.Collections;

public class MainSoundTrack : MonoBehaviour
{
    public string TrackName, TrackArtist;
    UIText DS18;
    UITextInstance soundTrackCredit;
    static MainSoundTrack instance;
    bool isPlaying = false;
    
    void Awake()
    {
        instance = this;   
    }
    
    public void startSoundTrack()
    {
        StopAllCoroutines();
        audio.volume = 0;
        audio.Play();
        // Fades from 0 to 0.15 over 4 seconds. The step is 0.25 per second, so about 2 seconds in,
        // i is near 0.5 and the volume near 0.075.
        StartCoroutine(FadeAudio(4.0f, 0, 0.15f));
        isPlaying = true;
        // Started by name so that destroyCredits can stop it with StopCoroutine by name.
        StartCoroutine("displayCredits");
    }

    public void stopSoundTrack()
    {
        StopAllCoroutines();
        float currentVolume = audio.volume;
        StartCoroutine(FadeAudio(0.5f, currentVolume, 0.0f));
        isPlaying = false;
    }

    public static bool isSoundTrackPlaying()
    {
        return instance.isPlaying;
    }

    public void destroyCredits()
    {
        StopCoroutine("displayCredits");
        if (soundTrackCredit != null)
        {
            soundTrackCredit.destroy();
        }
    }

    IEnumerator FadeAudio(float timer, float start, float end)
    {
        float i = 0.0f;
        float step = 1.0f / timer;
        // i can pass 1 on the last pass, but Mathf.Lerp clamps it, so the volume ends exactly at
        // end.
        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            audio.volume = Mathf.Lerp(start, end, i);
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    IEnumerator displayCredits()
    {
        // create the text as needed
        DS18 = new UIText("DroidSans18", "DroidSans18.png");

        soundTrackCredit = DS18.addTextInstance("Music: " + TrackName + " by " + TrackArtist, 0, 0, 1, 18);
        soundTrackCredit.pixelsFromBottomLeft(20, 20);
        soundTrackCredit.alphaTo(0.01f, 0, Easing.Sinusoidal.easeInOut);
        yield return new WaitForSeconds(2.0f);
        soundTrackCredit.alphaTo(2.0f, 1.0f, Easing.Sinusoidal.easeOut);
        yield return new WaitForSeconds(4.0f);
        UIAnimation ani = soundTrackCredit.alphaTo(2.0f, 0.0f, Easing.Sinusoidal.easeIn);
        ani.onComplete = () =>
        {
            soundTrackCredit.destroy();
        };
    }
}
