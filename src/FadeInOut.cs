/*
 * Wraps iTween calls that fade this GameObject's audio between silence and volumeMax, and fade a
 * full-screen texture over the camera, each over fadeTime seconds.
 */
using UnityEngine;
using System.Collections;

public class FadeInOut : MonoBehaviour {
	
	public Texture2D fadeOutTexture;
	public float fadeTime = 3.0f;
	public float volumeMax = 1.0f;

	public void fadeVolumeOut(){
		Hashtable arg = new Hashtable();
		arg.Add("volume", 0);
		arg.Add("time", fadeTime);
		
		iTween.AudioTo(gameObject, arg);
	}
	
	public void fadeVolumeIn(){
		Hashtable arg = new Hashtable();
		arg.Add("volume", volumeMax);
		arg.Add("time", fadeTime);
		
		iTween.AudioTo(gameObject, arg);
	}
	
	public void fadeIn(){
        Hashtable arg = new Hashtable();

		arg.Add("amount", 1);
		arg.Add("time", fadeTime);
		
		// Each camera fade first adds the overlay texture, which destroyCameraFade later removes.
		iTween.CameraFadeAdd(fadeOutTexture, 0);
		// Starts from full cover at amount 1 and clears, whereas fadeOut tweens towards full
		// cover.
		iTween.CameraFadeFrom(arg);
	}
	
	public void fadeIn2(){
        Hashtable arg = new Hashtable();

		arg.Add("amount", 0);
		arg.Add("time", fadeTime);
		
		iTween.CameraFadeAdd(fadeOutTexture, 0);
		iTween.CameraFadeTo(arg);
	}
	
	public void fadeOut(){
        Hashtable arg = new Hashtable();

		arg.Add("amount", 1);
		arg.Add("time", fadeTime);
		
		iTween.CameraFadeAdd(fadeOutTexture, 0);
		iTween.CameraFadeTo(arg);
	}
	
	public void destroyCameraFade(){
		iTween.CameraFadeDestroy();
	}

}
