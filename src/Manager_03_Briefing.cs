/*
 * Plays a timed briefing that steps through paired subtitle lines and audio clips while swapping a
 * series of screen images, then fades out, records completion in PlayerPrefs and loads the next
 * scene. Start builds the UI, fills the parallel timing, audio and text arrays and records
 * startTime. Update measures elapsed time from startTime and advances two independent cursors, one
 * over subtitles and one over screen swaps, each offset by startSubtitlesSeconds. The back button
 * runs quit instead, which fades out and returns to the path scene.
 */
using UnityEngine;
using System.Collections;

public class Manager_03_Briefing : MonoBehaviour
{
	//----------------------------------------MCT GUI
	public UIToolkit MCTGUI;
	public AudioClip buttonSound;
	public GameObject backgroundImage;
	public string GoogleCredits;
	public string FlikrCredits;
	
	UITextInstance textGoogleCredits;	
	UITextInstance flikrCredits;	
		
		
	public AudioClip Call01;
	public AudioClip Call02;
	public AudioClip Call03;
	public AudioClip Call04;
	public AudioClip Call05;
	public AudioClip Call06;
    
	float currentTime;
	float startTime;
	
	public float startSeconds = 6f;
	public float startSubtitlesSeconds = 7.0f;
	
    public float fadeInDuration = 4f;
    
	/// <summary>
	/// Parallel arrays read at currentSubtitleIndex: entry i shows subtitleTextContent[i] and plays
	/// subtitleAudio[i] once elapsed time reaches subtitleTextTiming[i] plus startSubtitlesSeconds.
	/// </summary>
	float[] subtitleTextTiming;
	AudioClip[] subtitleAudio;
	string[] subtitleTextContent;
	int currentSubtitleIndex;
	float currentSubtitleTiming;
	
	/// <summary>
	/// Cue times for the screen-swap switch in Update. There is no cue at 14 s, so screen03 stays
	/// up across subtitle entries 2 and 3.
	/// </summary>
	float[] animationTiming;
	int currentAnimationIndex;
	float currentAnimationTiming;
	
	UITextInstance subtitlesText;
	
	FadeInOut fadeinOut;	
	
    public float endTime = 44f;
    bool fadeOutComplete = false;
    
    UIButton buttonBack;
    UIButton screenBase;
    UIButton screen01;
    UIButton screen02;
    UIButton screen03;
    UIButton screen04;
    UIButton screen05;
	
	UIText DS30;
	UIText DS10;
	
	void Start()
	{
		DS30 = new UIText("DroidSans30","DroidSans30.png");
		DS10 = new UIText("DroidSans10","DroidSans10.png");

		subtitlesText = DS30.addTextInstance("Virginia, USA",0,0, 1f, 18);
		subtitlesText.pixelsFromBottom(70);
		subtitlesText.alignMode = UITextAlignMode.Center;
		// Hides the caption almost at once (alpha 0 over 0.001 s), then fades it in over 5 seconds
		// when that completes; the back button below repeats this pattern.
		UIAnimation hideSubtitles = subtitlesText.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
        hideSubtitles.onComplete = () => { subtitlesText.alphaTo(5f,1,Easing.Sinusoidal.easeOut); };
		
		screenBase = UIButton.create(MCTGUI,"screen_base.png","screen_base.png",0,0,20);
		screenBase.pixelsFromTop(10);
		screenBase.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
		
		screen01 = UIButton.create(MCTGUI,"screen01.png","screen01.png",0,0,19);
		screen01.pixelsFromTop(18);
		screen01.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
		
		screen02 = UIButton.create(MCTGUI,"screen02.png","screen02.png",0,0,19);
		screen02.pixelsFromTop(18);
		screen02.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
		
		screen03 = UIButton.create(MCTGUI,"screen03.png","screen03.png",0,0,19);
		screen03.pixelsFromTop(18);
		screen03.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
		
		screen04 = UIButton.create(MCTGUI,"screen04.png","screen04.png",0,0,19);
		screen04.pixelsFromTop(18);
		screen04.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
		
		screen05 = UIButton.create(MCTGUI,"screen05.png","screen05.png",0,0,19);
		screen05.pixelsFromTop(18);
		screen05.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
		
		buttonBack = UIButton.create(MCTGUI,"Back_Red.png","Back_Red.png",0,0,20);
		buttonBack.pixelsFromTopLeft(20,20);
		buttonBack.onTouchUpInside += buttonBackPressed;
		buttonBack.touchDownSound = buttonSound;
		
		UIAnimation hideBack = buttonBack.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
        hideBack.onComplete = () => { buttonBack.alphaTo(5f,1,Easing.Sinusoidal.easeOut); };
		
		// Uses DS10, so it has to run after the fonts above are created.
		displayGoogleCredits();
		
		subtitleTextTiming = new float[7];
		subtitleAudio = new AudioClip[7];
		subtitleTextContent = new string[7];
		
		animationTiming = new float[6];
		
		// With startSubtitlesSeconds at 7, entry 0 fires at 7 s, entry 1 at 13.2 s and entry 2 at
		// 16.2 s.
		animationTiming[0] = 0;
		subtitleTextTiming[0] = 0;
		subtitleAudio[0] = Call01;
		subtitleTextContent[0] = "911, where's the emergency?\nI'm on 85 just outside of Petersburg, Virginia\nOK";
		
		animationTiming[1] = 6.2f;
		subtitleTextTiming[1] = 6.2f;
		subtitleAudio[1] = Call02;
		subtitleTextContent[1] = "We just had a man, ah, wreck a bus";
		animationTiming[2] = 9.2f;
		subtitleTextTiming[2] = 9.2f;
		subtitleAudio[2] = Call03;
		subtitleTextContent[2] = "OK, you are going north-bound?\nUm, going south\nSouth-bound? --Yes ma'am";
		
		subtitleTextTiming[3] = 14f;
		subtitleAudio[3] = Call04;
		subtitleTextContent[3] = "Do you know the make of the van?\nAh, I do not, I do not\nOK. You said it was a van?";
		
		animationTiming[3] = 21;
		subtitleTextTiming[4] = 21f;
		subtitleAudio[4] = Call05;
		subtitleTextContent[4] = "It's a bus --A bus?\nLike a tour bus --A tour bus?\nYes";
		
		animationTiming[4] = 25.5f;
		subtitleTextTiming[5] = 25.5f;
		subtitleAudio[5] = Call06;
		subtitleTextContent[5] = "It just ran off the embankment up on the hill and flipped over\nIt flipped over, OK";
		
		// Sentinel entries: after the last real cue, both cursors wait on these far-off times
		// instead of reading past the arrays.
		animationTiming[5] = 99999;
		subtitleTextTiming[6] = 99999f;
		subtitleAudio[6] = null;
		subtitleTextContent[6] = string.Empty;
		
		startTime = Time.time;
		
		// The main camera must carry a FadeInOut component, which fades picture and volume in here
		// and out at the end or on quit.
		fadeinOut = (FadeInOut)Camera.main.GetComponent("FadeInOut");
        fadeinOut.fadeIn();
        fadeinOut.fadeVolumeIn();
	}
    
	/// <summary>
	/// Puts the two credit strings in the bottom-right and bottom-left corners, 5 pixels in, in the
	/// small font.
	/// </summary>
	void displayGoogleCredits()
	{
		textGoogleCredits = DS10.addTextInstance(GoogleCredits,0,0,1f, 18);
		textGoogleCredits.pixelsFromBottomRight(5,5);
		
		flikrCredits = DS10.addTextInstance(FlikrCredits,0,0, 1f,18);
		flikrCredits.pixelsFromBottomLeft(5,5);	
	}
	
	void buttonBackPressed (UIButton sender)
	{
		StartCoroutine(quit());
	}
	
	/// <summary>
	/// Fades the subtitles, the back button, the camera and the volume out, then waits 3 seconds
	/// before loading the path scene.
	/// </summary>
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
		
		// Handles at most one subtitle per frame. Example: at 13.2 s, index 1 is current with
		// timing 6.2, and 13.2 >= 6.2 + 7, so entry 1 is shown, Call02 plays and index 2 becomes
		// due at 16.2 s.
		if(currentTime >= currentSubtitleTiming + startSubtitlesSeconds)
		{
			subtitlesText.text = subtitleTextContent[currentSubtitleIndex];
			audio.PlayOneShot(subtitleAudio[currentSubtitleIndex]);
			currentSubtitleIndex++;
			currentSubtitleTiming = subtitleTextTiming[currentSubtitleIndex];	
		}
		
		// Index 0 at 7 s brings in the background and the first screen. Each later index hides the
		// previous screen and fades the next one in over half a second.
		if(currentTime >= currentAnimationTiming + startSubtitlesSeconds)
		{
			switch(currentAnimationIndex)
			{
				case 0:
					iTween.FadeTo(backgroundImage, 1, 1);
					screenBase.alphaTo(0.5f,1,Easing.Sinusoidal.easeOut);
					screen01.alphaTo(0.5f,1,Easing.Sinusoidal.easeOut);
					
				break;
				
				case 1:
					screen01.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
					screen02.alphaTo(0.5f,1,Easing.Sinusoidal.easeOut);
					
				break;
				
				case 2:
					screen02.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
					screen03.alphaTo(0.5f,1,Easing.Sinusoidal.easeOut);
					
				break;
				
				case 3:
					screen03.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
					screen04.alphaTo(0.5f,1,Easing.Sinusoidal.easeOut);
					
				break;
				
				case 4:
					screen04.alphaTo(0.001f,0,Easing.Sinusoidal.easeOut);
					screen05.alphaTo(0.5f,1,Easing.Sinusoidal.easeOut);
					
				break;
			}
			
			currentAnimationIndex++;
			currentAnimationTiming = animationTiming[currentAnimationIndex];
			
		}
		
        // fadeOutComplete limits this to one run. At endTime the flag is saved, the UI and
        // background fade out over 1 second, and FinishScene is started.
        if(!fadeOutComplete && currentTime >= endTime)
        {
            PlayerPrefs.SetInt("03_briefing_Complete",1);	
		
			subtitlesText.alphaTo(1f,0,Easing.Sinusoidal.easeOut);
			buttonBack.alphaTo(1f,0,Easing.Sinusoidal.easeOut);
			screenBase.alphaTo(1f,0,Easing.Sinusoidal.easeOut);
			screen05.alphaTo(1f,0,Easing.Sinusoidal.easeOut);
			
			iTween.FadeTo(backgroundImage, 0, 1);
			fadeinOut.fadeOut();
			fadeinOut.fadeVolumeOut();
            fadeOutComplete = true;
			StartCoroutine("FinishScene");
        }
		
	}
	
	/// <summary>
	/// Leaves 6 seconds for the fades before loading the next scene.
	/// </summary>
	IEnumerator FinishScene()
	{
		
		yield return new WaitForSeconds(6);
		Application.LoadLevel("03Path");
	}
}
