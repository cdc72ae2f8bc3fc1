using UnityEngine;
using System.Collections;
using System;

public class PathManager : MonoBehaviour
{
  public UIToolkit MCTGUI;
  private UIButton buttonBack, buttonBriefing, buttonPlay, buttonPart1 , buttonPart2, part1Star1, part1Star2, part1Star3, part2Star1, part2Star2, part2Star3,buttonLoadBG;
  int isBriefingComplete, isPart1Complete, starsPart1, starsPart2;
  string scenarioNum = String.Empty,scenarioName = String.Empty;
  private UIText DS36, DS30;
  private UITextInstance textScenarioTitle, textBriefing, textPart1, textPart2,textLoading;
  public AudioClip buttonSound;
  GameObject st;

  void Start()
  {
    // Start the background music.
    st = GameObject.Find("MainSoundTrack(Clone)");
    if( st && MainSoundTrack.isSoundTrackPlaying() == false )st.SendMessage("startSoundTrack");

    // Create all of the text that doesn't need changing.
    DS36 = new UIText("DroidSans36", "DroidSans36.png");
    DS30 = new UIText("DroidSans30", "DroidSans30.png");
    
    
    string scenarioTitle = string.Empty;
    // scenarioNum must be set here, before getStates runs, because every PlayerPrefs key is built
    // from it; a scenario outside 1 to 4 leaves the title, number and image prefix empty.
    switch(GlobalManager.currentScenario) {
    case 1:
    	scenarioTitle = "The Academy";
    	scenarioNum = "01";
    	scenarioName = "Academy";
    	break;
    case 2:
    	scenarioTitle = "Avon Valley Train";
    	scenarioNum = "02";
    	scenarioName = "Train";
    	break;
    case 3:
    	scenarioTitle = "Virginia Bus";
    	scenarioNum = "03";
    	scenarioName = "Bus";
    	break;
    case 4:
    	scenarioTitle = "Bristol Bombing";
    	scenarioNum = "04";
    	scenarioName = "City";
    	break;
    }
    textScenarioTitle = DS36.addTextInstance(scenarioTitle, 0f, 0f, 1.0f, 19);
    textScenarioTitle.pixelsFromTop(50);
    buttonBack = UIButton.create(this.MCTGUI, "Back.png", "Back.png", 0, 0, 20);
    buttonBack.pixelsFromTopLeft(20, 20);
    buttonBack.onTouchUpInside += buttonBackPressed;
    buttonBack.touchDownSound = buttonSound;
    
    // Read in the player prefs.
    
    
    getStates();
   
    
    
     // Create the first row of buttons/text
    int xOffset = 0;
    if (GlobalManager.currentScenario == 1) {
    	isBriefingComplete = 1;
    	xOffset = 280;
    } else {
   		textBriefing = DS30.addTextInstance("Briefing", 0f, 0f, 1.0f, 18, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
    	textBriefing.pixelsFromTop(140);
    	buttonBriefing = UIButton.create(this.MCTGUI, scenarioName + ".png", scenarioName + ".png", 0, 0, 20);
    	buttonBriefing.pixelsFromTop(180);
    	buttonBriefing.onTouchUpInside += buttonBriefingPressed;
    	buttonBriefing.touchDownSound = buttonSound;
   		buttonPlay = UIButton.create(this.MCTGUI, "Play.png", "Play.png", 0, 0, 20);
    	buttonPlay.pixelsFromTop(260);
   		buttonPlay.onTouchUpInside += buttonBriefingPressed;
   		buttonPlay.touchDownSound = buttonSound;
    }
    
    string strBlack = string.Empty;
    // A locked part loads scenarioName + "Overlay", e.g. "TrainOverlay.png" for scenario 2 instead
    // of "Train.png". It also gets no handler or sound, so pressing it does nothing.
    if (isBriefingComplete == 0) strBlack = "Overlay";
    
    textPart1 = DS30.addTextInstance("Part I", 0f, 0f, 1.0f, 18, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
    textPart1.pixelsFromTopLeft(420-xOffset, 190);
    buttonPart1 = UIButton.create(this.MCTGUI, scenarioName + strBlack + ".png", scenarioName + strBlack + ".png", 0, 0, 20);
    buttonPart1.pixelsFromTopLeft(460-xOffset, 50);
    if (isBriefingComplete == 1) {
    	buttonPart1.onTouchUpInside += buttonPart1Pressed;
    	buttonPart1.touchDownSound = buttonSound;
    }
    
    string star1Str = "Empty";
    string star2Str = "Empty";
    string star3Str = "Empty";
    // starsPart1 is the count of filled stars: 2 gives Full, Full, Empty, while 0 or any value
    // outside 1 to 3 leaves all three Empty.
    switch(starsPart1) {
    case 1:
    	star1Str = "Full";
    	break;
    case 2:
    	star1Str = "Full";
    	star2Str = "Full";
    	break;
    case 3:
    	star1Str = "Full";
    	star2Str = "Full";
    	star3Str = "Full";
    	break;
    }

    part1Star1 = UIButton.create(MCTGUI, "Star_" + star1Str + ".png", "Star_" + star1Str + ".png", 0, 0, 18);
    part1Star1.pixelsFromTopLeft(645-xOffset, 180);
    
    part1Star2 = UIButton.create(MCTGUI, "Star_" + star2Str + ".png", "Star_" + star2Str + ".png", 0, 0, 18);
    part1Star2.pixelsFromTopLeft(645-xOffset, 217);
    
    part1Star3 = UIButton.create(MCTGUI, "Star_" + star3Str + ".png", "Star_" + star3Str + ".png", 0, 0, 18);
    part1Star3.pixelsFromTopLeft(645-xOffset, 254);
    
    strBlack = string.Empty;
    if (isPart1Complete == 0) strBlack = "Overlay";
    
    textPart2 = DS30.addTextInstance("Part II", 0f, 0f, 1.0f, 18, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
    textPart2.pixelsFromTopRight(420-xOffset, 190);
    buttonPart2 = UIButton.create(this.MCTGUI, scenarioName + strBlack + ".png", scenarioName + strBlack + ".png", 0, 0, 20);
    buttonPart2.pixelsFromTopRight(460-xOffset, 50);
    if (isPart1Complete == 1) {
    	buttonPart2.onTouchUpInside += buttonPart2Pressed;
    	buttonPart2.touchDownSound = buttonSound;
    }

    star1Str = "Empty";
    star2Str = "Empty";
    star3Str = "Empty";
    // Same mapping as Part I: a stored count of 3 fills all three stars of Part II.
    switch(starsPart2) {
    case 1:
    	star1Str = "Full";
    	break;
    case 2:
    	star1Str = "Full";
    	star2Str = "Full";
    	break;
    case 3:
    	star1Str = "Full";
    	star2Str = "Full";
    	star3Str = "Full";
    	break;
    }
    
    
    part2Star1 = UIButton.create(MCTGUI, "Star_" + star1Str + ".png", "Star_" + star1Str + ".png", 0, 0, 18);
    part2Star1.pixelsFromTopRight(645-xOffset, 254);
    
    part2Star2 = UIButton.create(MCTGUI, "Star_" + star2Str + ".png", "Star_" + star2Str + ".png", 0, 0, 18);
    part2Star2.pixelsFromTopRight(645-xOffset, 217);
    
    part2Star3 = UIButton.create(MCTGUI, "Star_" + star3Str + ".png", "Star_" + star3Str + ".png", 0, 0, 18);
    part2Star3.pixelsFromTopRight(645-xOffset, 180);
  }
  
  /// <summary>
  /// Returns to 02Scenario after the half-second wait. Unlike the scene buttons, it does not send
  /// stopSoundTrack, so the music keeps playing.
  /// </summary>
  void buttonBackPressed(UIButton sender)
  {
  		// Destroy the credits to make callable from preplay scene.
  		if( st )st.SendMessage("destroyCredits");
   
        StartCoroutine(buttonBackPressedAction());
  }

   IEnumerator buttonBackPressedAction()
   {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("02Scenario");
   }
  
  void buttonBriefingPressed(UIButton sender)
  {
  	// Destroy the credits to make callable from preplay scene.
  	if( st )st.SendMessage("destroyCredits");
  	
  	// The level values "briefing", "01" and "02" match the key suffixes read in getStates, e.g.
  	// "01" pairs with "03_01_Complete" in scenario 3.
  	GlobalManager.scenarioLevel = "briefing";
  	// The scene passed on is scenarioNum + "_briefing", e.g. "02_briefing", which
  	// buttonSceneAction turns into "Load02_briefing".
  	StartCoroutine(buttonSceneAction(scenarioNum + "_briefing"));
  }
  
  void buttonPart1Pressed(UIButton sender)
  {
  	// Destroy the credits to make callable from preplay scene.
  	if( st )st.SendMessage("destroyCredits");
  	
  	GlobalManager.scenarioLevel = "01";
  	StartCoroutine(buttonSceneAction(scenarioNum + "_part1"));
  }
  
  void buttonPart2Pressed(UIButton sender)
  {
  	// Destroy the credits to make callable from preplay scene.
  	if( st )st.SendMessage("destroyCredits");
  	
  	GlobalManager.scenarioLevel = "02";
  	StartCoroutine(buttonSceneAction(scenarioNum + "_part2"));
  }
  
  /// <summary>
  /// Shows a loading panel and a "Loading..." text, stops the music, then after half a second loads
  /// the scene name as given, without the "Load" prefix.
  /// </summary>
  IEnumerator buttonSceneActionOrig(string scene)
  {
   			// Create loading screen.
   			buttonLoadBG = UIButton.create(this.MCTGUI, "VitalSignsBG.png", "VitalSignsBG.png", 0, 0, 16);
   			buttonLoadBG.pixelsFromTop(300);
   			
   			textLoading = DS36.addTextInstance("Loading...", 0f, 0f, 1.0f, 15);
    		textLoading.pixelsFromTop(340);
  
  			if( st )st.SendMessage("stopSoundTrack");
  
        	yield return new WaitForSeconds(0.5f);
        	Application.LoadLevel(scene);
  }

   /// <summary>
   /// The soundtrack is stopped before the wait, and the loaded scene is "Load" + scene, e.g.
   /// "Load04_part2" for Part II of scenario 4.
   /// </summary>
   IEnumerator buttonSceneAction(string scene)
   {
   			
  
  			if( st )st.SendMessage("stopSoundTrack");
  
        	yield return new WaitForSeconds(0.5f);
        	Application.LoadLevel("Load" + scene);
   }

  void getStates() {
  	string strComplete = "_Complete";
  	if (PlayerPrefs.HasKey(scenarioNum+"_briefing" + strComplete)) {
  		isBriefingComplete = PlayerPrefs.GetInt(scenarioNum+"_briefing" + strComplete);
  	} else {
  		isBriefingComplete = 0;
  	}
  	
  	if (PlayerPrefs.HasKey(scenarioNum+"_01" + strComplete)) {
  		isPart1Complete = PlayerPrefs.GetInt(scenarioNum+"_01" + strComplete);
  	} else {
  		isPart1Complete = 0;
  	}
  	
  	if (PlayerPrefs.HasKey(scenarioNum+"_01Stars")) {
  		starsPart1 = PlayerPrefs.GetInt(scenarioNum+"_01Stars");
  	} else {
  		starsPart1 = 0;
  	}

  	if (PlayerPrefs.HasKey(scenarioNum+"_02Stars")) {
  		starsPart2 = PlayerPrefs.GetInt(scenarioNum+"_02Stars");
  	} else {
  		starsPart2 = 0;
  	}
  }
}
