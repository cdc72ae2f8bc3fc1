/*
 * Runs a timed briefing scene. Start fades camera and volume in, shows a title line and builds
 * parallel arrays of subtitle timestamps, text and audio clips. Update measures time since Start
 * and, once startSubtitlesSeconds have passed, shows each cue with its clip as its timestamp comes
 * due. At endTime it records completion in PlayerPrefs, fades out and loads "03Path" six seconds
 * later. The back button fades out and loads "LoadPath" after three seconds, without recording
 * completion.
 */
using UnityEngine;
using System.Collections;

public class Manager_02_Briefing : MonoBehaviour {
	
	//gui text assets
	public UIToolkit MCTGUI;
	public AudioClip buttonSound;
	private UIButton buttonBack;
	private UIText DS30;
	private UIText DS10;
	
	//Google Credit Texts
	public string GoogleCredits;
	private UITextInstance textGoogleCredits;
	
	//Subtitle audio
	public AudioClip Call01;
	public AudioClip Call02;
	public AudioClip Call03;
	public AudioClip Call04;
	public AudioClip Call05;
	public AudioClip Call06;
	public AudioClip Call07;
	public AudioClip Call08;
	public AudioClip Call09;
	public AudioClip Call10;
	
	//time measure
	public float startSeconds = 6f;
	public float startSubtitlesSeconds = 7f;
	
	private float currentTime = 0f; // current time
	private float startTime = 0f; // set by Start

	//control subtitle
	private float[] subtitleTextTiming; //Arry for subtitle timing measure
	private AudioClip[] subtitleAudio; //Arry of subtitle audio
	private string[] subtitleTextContent; //Arry of subtitle text
	
	private int currentSubtitleIndex = 0; //index of current subtitle
	private float currentSubtitleTiming = 0f;
	private UITextInstance subtitlesText; //title text UI
	
	public float fadeInDuration = 4f ; //Imag fade in duration
	private FadeInOut fadeinOut;  // camera fade script
	private bool fadeOutComplete = false; // fade out complete label
	public float endTime = 44f ; //end time of current scene
	
	void Start () {	
		//GUI initialisation
		DS30 = new UIText("DroidSans30", "DroidSans30.png");
		DS10 = new UIText("DroidSans10", "DroidSans10.png");
		subtitlesText = DS30.addTextInstance("Avon Valley, Western Australia", 0.0f, 0.0f);
		subtitlesText.transform.pixelsFromBottom(70);
		subtitlesText.alignMode = UITextAlignMode.Center;
		// alphaTo takes duration first and target alpha second, so the first call hides the text
		// almost instantly and its onComplete then fades it to full opacity over 5 seconds; the
		// same pattern is used for the back button below.
		subtitlesText.alphaTo(0.001f, 0.0f,Easing.Sinusoidal.easeOut)
			.onComplete = delegate(){subtitlesText.alphaTo(5.0f, 1.0f,Easing.Sinusoidal.easeOut);};
		buttonBack = UIButton.create(this.MCTGUI, "Back_Red.png", "Back_Red.png");
		buttonBack.transform.pixelsFromTopLeft(20,20);
		buttonBack.onTouchUpInside += buttonBackPressed;
		buttonBack.touchDownSound = buttonSound;
		buttonBack.alphaTo(0.001f, 0.0f,Easing.Sinusoidal.easeOut)
			.onComplete = delegate(){buttonBack.alphaTo(5.0f, 1.0f,Easing.Sinusoidal.easeOut);};
		displayGoogleCredits();
		
		//Prepare script element
		subtitleTextTiming = new float[11];
		subtitleAudio = new AudioClip[11];
		subtitleTextContent = new string[11];
	
		//Prepare subtitles
		subtitleTextTiming[0] = 0f;
		subtitleAudio[0] = Call01;
		subtitleTextContent[0] = "Ambulance, what's the address of the emergency?";
		
		subtitleTextTiming[1] = 1.9f;
		subtitleAudio[1] = Call02;
		subtitleTextContent[1] = "We're somewhere in the Avon Valley and the train's derailed\nPlease hurry up, the train's derailed";

		subtitleTextTiming[2] = 6.9f;
		subtitleAudio[2] = Call03;
		subtitleTextContent[2] = "O my god, O my god there's people everywhere";

		subtitleTextTiming[3] = 9.6f;
		subtitleAudio[3] = Call04;
		subtitleTextContent[3] = "Yeah, we're organising the ambulance right now\nUmm, can you tell us exactly where you are?";

		subtitleTextTiming[4] = 13.9f;
		subtitleAudio[4] = Call05;
		subtitleTextContent[4] = "I don't know. The Avon Valley train line\nI'm not sure where we are";

		subtitleTextTiming[5] = 18f;
		subtitleAudio[5] = Call06;
		subtitleTextContent[5] = "How many people are on the train?";

		subtitleTextTiming[6] = 20f;
		subtitleAudio[6] = Call07;
		subtitleTextContent[6] = "There's at least... there's a hundred, \na hundred and twenty I don't know\nThere's, there's people everywhere";

		subtitleTextTiming[7] = 25.2f;
		subtitleAudio[7] = Call08;
		subtitleTextContent[7] = "Is there any hazards or fuel leakage there?";

		subtitleTextTiming[8] = 27.2f;
		subtitleAudio[8] = Call09;
		subtitleTextContent[8] = "There's a huge fire, there's smoke everywhere\nWe're trapped inside the carriage and we can't get out";
		
		subtitleTextTiming[9] = 32f;
		subtitleAudio[9] = Call10;
		subtitleTextContent[9] = "OK, no worries.  Help is on its way";
		
		// The sentinel's timestamp is far past endTime, so after cue 9 is shown the trigger
		// condition in Update is not met again before the scene ends.
		subtitleTextTiming[10] = 99999f;
		subtitleAudio[10] = null;
		subtitleTextContent[10] = string.Empty;

		// record the time when program starts
		startTime = Time.time;
		
		//get camera fade script
		fadeinOut=(FadeInOut)Camera.main.GetComponent("FadeInOut");
		//camera fadein
		fadeinOut.fadeIn();
		fadeinOut.fadeVolumeIn();
	}
	
	void displayGoogleCredits()
	{
		textGoogleCredits = DS10.addTextInstance(GoogleCredits,0.0f,0.0f);
		textGoogleCredits.transform.pixelsFromBottomRight(5,5);
	}
	
	void buttonBackPressed(UIButton sender){
		StartCoroutine(quit());
	}
	
	IEnumerator quit(){
		subtitlesText.alphaTo(1.0f,0.0f,Easing.Sinusoidal.easeOut);
		buttonBack.alphaTo(1.0f,0.0f,Easing.Sinusoidal.easeOut);
		
		fadeinOut.fadeOut();
		fadeinOut.fadeVolumeOut();
		yield return new WaitForSeconds(3f);
		Application.LoadLevel("LoadPath");
	}

	void Update () {
		// determine how many seconds since the program started
		currentTime = Time.time - startTime;
		
		// Cue times are offsets from startSubtitlesSeconds: with the default 7, cue 0 shows at 7
		// s, cue 1 at 1.9 + 7 = 8.9 s and cue 9 at 32 + 7 = 39 s, before the 44 s endTime. At most
		// one cue advances per frame.
		if (currentTime >= currentSubtitleTiming + startSubtitlesSeconds) {
			subtitlesText.text = subtitleTextContent[currentSubtitleIndex];
			// PlayOneShot on this object's AudioSource does not stop a previous clip, so a clip
			// longer than the gap to the next cue overlaps it.
			audio.PlayOneShot(subtitleAudio[currentSubtitleIndex]);
			currentSubtitleIndex ++;
			currentSubtitleTiming = subtitleTextTiming[currentSubtitleIndex];
		}
		
		// The fadeOutComplete flag makes this block run once; without it every later frame would
		// rewrite the preference, restart the fades and start another FinishScene coroutine.
		if (!fadeOutComplete && currentTime >= endTime) {
		    
			PlayerPrefs.SetInt("02_briefing_Complete",1);
			
			subtitlesText.alphaTo(1.0f,0.0f,Easing.Sinusoidal.easeOut);
			buttonBack.alphaTo(1.0f,0.0f,Easing.Sinusoidal.easeOut);
			fadeinOut.fadeOut();
			fadeinOut.fadeVolumeOut();
			fadeOutComplete = true;
			StartCoroutine("FinishScene");

		}	    
	}
	
	IEnumerator FinishScene(){
		// The 6-second wait lets the fade-out started in Update play before the next level loads.
		yield return new WaitForSeconds(6f);
		Application.LoadLevel("03Path");
	}
}
