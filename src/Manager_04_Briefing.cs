/*
 * Runs a briefing as a chain of timed camera shots that ends in an explosion. Update starts
 * AnimationActions when elapsed time reaches the current shot's cue and no shot is running. Each
 * shot snaps the camera to a start pose, fades in, tweens to an end pose over 10 seconds, fades
 * out and advances the cursor. iTween's completion callback CompleteReturn clears isAnimating so
 * the next shot can start; after the explosion shot it loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class Manager_04_Briefing : MonoBehaviour
{
	//---------------------------------------------MCT GUI	
	public UIToolkit MCTGUI;
	public AudioClip buttonSound;
	
	public GameObject explosion;
	
	public GameObject explosionSmoke;
	
	public GameObject briefcase;
	public GameObject staticCafeTables;
	public GameObject dynamicCafeTables;
	public GameObject casualties;
	public GameObject mainStreetRoad;
	public GameObject mainStreetSidewalk;
	
    float currentTime;
    float startTime;
	
	public float startSeconds = 6;
	
    public float fadeInDuration = 4f;
    
	FadeInOut fadeinOut;
	
	public float endTime = 90f;
	bool fadeOutComplete = false;
	
	/// <summary>
	/// Parallel per-shot arrays hold the cue time plus the start and end camera position and
	/// rotation. Cues are 11.5 s apart, which fits one shot's 1 s wait plus its 10 s tween. The
	/// 99999 cue acts as a stop.
	/// </summary>
	float[] animationTiming;
	
	Vector3[] startPos;
	Vector3[] endPos;
	Vector3[] startRot;
	Vector3[] endRot;
	
	int currentAnimationIndex;
	float currentAnimationTiming;
	bool isAnimating;
	
	UIButton buttonBack;
	
	UITextInstance subtitlesText;
    
	UIText DS30;
	
	void Start()
	{
		DS30 = new UIText("DroidSans30","DroidSans30.png");
		subtitlesText = DS30.addTextInstance("City of Bristol, United Kingdom",0,0, 1f, 18);
		subtitlesText.pixelsFromBottom(70);
		subtitlesText.alignMode = UITextAlignMode.Center;
		UIAnimation hideSubtitles = subtitlesText.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
        hideSubtitles.onComplete = () => { subtitlesText.alphaTo(5f,1,Easing.Sinusoidal.easeOut); };
		
		buttonBack = UIButton.create(MCTGUI,"Back_Red.png","Back_Red.png",0,0,20);
		buttonBack.pixelsFromTopLeft(20,20);
		buttonBack.onTouchUpInside += buttonBackPressed;
		buttonBack.touchDownSound = buttonSound;
		UIAnimation hideBack = buttonBack.alphaTo(0.001f, 0f, Easing.Sinusoidal.easeOut);
		hideBack.onComplete = () => { buttonBack.alphaTo(5f,1,Easing.Sinusoidal.easeOut); };
		
		animationTiming = new float[7];
		startPos = new Vector3[7];
		endPos = new Vector3[7];
		startRot = new Vector3[7];
		endRot = new Vector3[7];
		
		
		animationTiming[0] = 0;
		startPos[0] = new Vector3(-2955.772f, 80.46928f, -124.2212f);
		startRot[0] = new Vector3(0f, -20.09473f, 0f);
		endPos[0] = new Vector3(-2955.772f, 21.88625f, -124.2212f);
		endRot[0] = new Vector3(0f, -5.115479f, 0f);
		
		animationTiming[1] = 11.5f;
		startPos[1] = new Vector3(-2999.656f, 33.59843f, -5.932969f);
		startRot[1] = new Vector3(0f, -61.65594f, 0f);
		endPos[1] = new Vector3(-3041.200f, 25.06488f, -4.912726f);
		endRot[1] = new Vector3(0f, 351.3038f, 0f);
		
		animationTiming[2] = 23f;
		startPos[2] = new Vector3(-3010.814f, 37.52231f, -8.595177f);
		startRot[2] = new Vector3(0f, 0f, 0f);
		endPos[2] = new Vector3(-3010.814f, 23.84304f, 19.65003f);
		endRot[2] = new Vector3(0f, 0f, 0f);
		
		animationTiming[3] = 34.5f;
		startPos[3] = new Vector3(-3003.401f, 36.8169f, 19.36351f);
		startRot[3] = new Vector3(35.62029f, 16.22632f, 0f);
		endPos[3] = new Vector3(-2986.742f, 25.42734f, 23.38682f);
		endRot[3] = new Vector3(27.23138f, -5.63678f, 0f);

		animationTiming[4] = 46f;
		startPos[4] = new Vector3(-2914.247f, 30.8282f, 18.79857f);
		startRot[4] = new Vector3(0f, -69.29285f, 0f);
		endPos[4] = new Vector3(-2945.505f, 18.62321f, 35.82993f);
		endRot[4] = new Vector3(27.32076f, -61.59235f, 0f);
		
		animationTiming[5] = 57.5f;
		startPos[5] = new Vector3(-2930.056f, 52.91571f, -49.01212f);
		startRot[5] = new Vector3(11.3981f, 325.8224f, 0f);
		endPos[5] = new Vector3(-2934.121f, 51.45715f, -43.02666f);
		endRot[5] = new Vector3(11.3981f, 325.8224f, 0f);

		animationTiming[6] = 99999;
		startPos[6] = new Vector3(-2808.605f, 103.5293f, -135.6964f);
		startRot[6] = new Vector3(3.912079f, -75.25055f, -1.164734f);
		endPos[6] = new Vector3(-2805.57f, 53.72441f, -137.545f);
		endRot[6] = new Vector3(4.080582f, -57.41217f, 0.08853149f);
		
		startTime = Time.time;
		
		// Only fetched here; the first fade-in happens when shot 0 starts.
		fadeinOut = (FadeInOut)Camera.main.GetComponent("FadeInOut");
	}
	
	void buttonBackPressed (UIButton sender)
	{
		StartCoroutine(quit());
	}
	
	IEnumerator quit()
	{
		subtitlesText.alphaTo(1f,0,Easing.Sinusoidal.easeOut);
		buttonBack.alphaTo(1f,0,Easing.Sinusoidal.easeOut);
		fadeinOut.fadeOut();
		fadeinOut.fadeVolumeOut();
		yield return new WaitForSeconds(3);
		Application.LoadLevel("LoadPath");
	}
	
	void Update()
	{		
		currentTime = Time.time - startTime; 
		
		// isAnimating stops a running shot from being restarted every frame while the time
		// condition holds.
		if(currentTime >= currentAnimationTiming && !isAnimating)
		{
			StartCoroutine(AnimationActions());	
		}
	}
	
	IEnumerator AnimationActions()
	{
		isAnimating = true;
		
		Camera.main.transform.position = startPos[currentAnimationIndex];
		Camera.main.transform.eulerAngles = startRot[currentAnimationIndex];
		
		// Shot 0 fades in and starts the soundtrack, shot 5 gets no fade-in, and all other shots
		// use fadeIn2.
		if(currentAnimationIndex == 0)
		{
			fadeinOut.fadeIn();
			SoundTrack.startSoundTrack();
		}
		else if(currentAnimationIndex != 5)
		{
			fadeinOut.fadeIn2();	
		}
		
		yield return new WaitForSeconds(1);
		
		switch(currentAnimationIndex)
		{
			case 5:
				doExplosion();
				break;
		}
		
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash(
		"name", "moveCamera", 
		"position", endPos[currentAnimationIndex],
		"time", 10.0f,
		"easetype", "linear",
		"oncomplete", "CompleteReturn", 
		"oncompletetarget", this.gameObject));
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash(
		"name", "rotateCamera",
		"rotation", endRot[currentAnimationIndex],
		"time", 10.0f,
		"easetype", "linear"));
		
		// The fade-out comes one second before the tween ends, so the next shot's snap to its
		// start pose happens behind the fade. The index advances here, before CompleteReturn runs.
		yield return new WaitForSeconds(9f);
		
		fadeinOut.fadeOut();
		currentAnimationIndex++;
		currentAnimationTiming = animationTiming[currentAnimationIndex];	

	}
	
	/// <summary>
	/// Puts the scene into its post-explosion state. The briefcase and static tables are hidden and
	/// the dynamic tables shown, and the road and sidewalk get lightmap index 255, Unity's value
	/// for no lightmap. Casualty colliders stop being triggers, and their rigidbodies become
	/// non-kinematic and are woken so physics moves them. The camera fade is removed before the
	/// smoke and explosion start.
	/// </summary>
	void doExplosion()
	{
		briefcase.SetActive(false);
		staticCafeTables.SetActive(false);
		dynamicCafeTables.SetActive(true);
		mainStreetRoad.renderer.lightmapIndex = 255;
		mainStreetSidewalk.renderer.lightmapIndex = 255;
		
		Collider[] colliders = casualties.GetComponentsInChildren<Collider>();
		foreach(Collider c in colliders)
		{
			c.isTrigger = false;
		}
		
		Rigidbody[] rigidbodies = casualties.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody r in rigidbodies)
		{
			r.isKinematic = false;
			r.WakeUp();	
		}
		
		
		fadeinOut.destroyCameraFade();
		
		explosionSmoke.SetActive(true);
		explosion.SendMessage("Explode");
		
        PlayerPrefs.SetInt("04_briefing_Complete",1);
	}

	void CompleteReturn()
	{		
		// The index has already advanced, so case 1 runs after shot 0 and fades the caption out
		// over 2 seconds. Example for case 6: shot 5 starts at 57.5 s, its tween ends at 68.5 s,
		// and by then the index is 6, so FinishScene starts.
		switch(currentAnimationIndex)
		{
			case 1:
				subtitlesText.alphaTo(2f,0,Easing.Sinusoidal.easeIn);
				break;
			case 6:
				StartCoroutine("FinishScene");
				break;
		}
		
		isAnimating = false;	
	}
	
	/// <summary>
	/// Waits 4 seconds, stops the soundtrack, then loads the path scene one second later.
	/// </summary>
	IEnumerator FinishScene()
	{
		yield return new WaitForSeconds(4);
		SoundTrack.stopSoundTrack();
		yield return new WaitForSeconds(1);
		Application.LoadLevel("03Path");
	}	
}
