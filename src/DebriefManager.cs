/*
 * Builds a debrief screen after a scenario, showing up to four casualties with their vital signs
 * and whether the player's triage choice matched the correct one. Start stores the component in a
 * static singleton field and derives the scenario title and number from
 * GlobalManager.currentScenario. Other code then calls setPartNum, followed by setCasualtyStats
 * once per casualty; these format the stats into per-slot fields. Finally display instantiates the
 * background and creates the UI from those fields. The back button tears everything down and then
 * calls ScoreManager.debriefComplete, and every static entry point relies on Start having run
 * first.
 */
using UnityEngine;
using System;

public class DebriefManager : MonoBehaviour
{
	
	public UIToolkit MCTGUI;
	public AudioClip buttonSound;
	public GameObject BackgroundImage;
	/// <summary>
	/// Holds the clone of BackgroundImage made in display, so buttonBackPressed can destroy that
	/// exact clone.
	/// </summary>
	private UnityEngine.Object BGInstance;
	/// <summary>
	/// Set in Start; every static method reaches per-screen state through it, so none of them may
	/// be called before Start has run.
	/// </summary>
	private static DebriefManager instance;
	
	private UIButton buttonBack;
	/// <summary>
	/// One background panel per slot: slot 1 is top left, 2 top right, 3 bottom left and 4 bottom
	/// right, matching the anchors used in createElements.
	/// </summary>
	private UIButton debriefBG1;
	private UIButton debriefBG2;
	private UIButton debriefBG3;
	private UIButton debriefBG4;
	/// <summary>
	/// Each is created only when its slot has an image name; buttonBackPressed checks these for
	/// null to decide whether that slot's elements exist.
	/// </summary>
	private UIButton casualty01;
	private UIButton casualty02;
	private UIButton casualty03;
	private UIButton casualty04;
	private UIButton blood01;
	private UIButton heart01;
	private UIButton lungs01;
	private UIButton blood02;
	private UIButton heart02;
	private UIButton lungs02;
	private UIButton blood03;
	private UIButton heart03;
	private UIButton lungs03;
	private UIButton blood04;
	private UIButton heart04;
	private UIButton lungs04;
	
	/// <summary>
	/// Font sets built in Start; DS18 draws the vital sign texts, DS24 the verdict and answer
	/// texts, and DS36 the title.
	/// </summary>
	private UIText DS36;
	private UIText DS24;
	private UIText DS18;
	
	private UITextInstance textTitle;
	private UITextInstance textRefillTime01;
	private UITextInstance textHeartRate01;
	private UITextInstance textRespirationRate01;
	private UITextInstance textAvpu01;
	private UITextInstance textResult01;
	private UITextInstance textSelected01;
	private UITextInstance textCorrect01;
	private UITextInstance textRefillTime02;
	private UITextInstance textHeartRate02;
	private UITextInstance textRespirationRate02;
	private UITextInstance textAvpu02;
	private UITextInstance textResult02;
	private UITextInstance textSelected02;
	private UITextInstance textCorrect02;
	private UITextInstance textRefillTime03;
	private UITextInstance textHeartRate03;
	private UITextInstance textRespirationRate03;
	private UITextInstance textAvpu03;
	private UITextInstance textResult03;
	private UITextInstance textSelected03;
	private UITextInstance textCorrect03;
	private UITextInstance textRefillTime04;
	private UITextInstance textHeartRate04;
	private UITextInstance textRespirationRate04;
	private UITextInstance textAvpu04;
	private UITextInstance textResult04;
	private UITextInstance textSelected04;
	private UITextInstance textCorrect04;
	
	/// <summary>
	/// Filled by Start from the scenario number; scenarioNum becomes the first part of each
	/// casualty image name.
	/// </summary>
	private string scenarioNum = string.Empty;
	private string scenarioName = string.Empty;
	private string scenarioTitleString = string.Empty;
	/// <summary>
	/// Second part of each image name; it must be set through setPartNum before setCasualtyStats,
	/// because the name is built at that moment.
	/// </summary>
	private string partNum = string.Empty;
	
	/// <summary>
	/// Slot 01 data, written by setCasualtyStats and read by createElements; if image01 stays null,
	/// the slot is not drawn.
	/// </summary>
	private string image01;
	private string heartRate01;
	private string respirationRate01;
	private string avpu01;
	/// <summary>
	/// Compared with exactly 1 in createElements to pick the refill label; any other value shows as
	/// "&gt;2".
	/// </summary>
	private float refillTime01;
	/// <summary>
	/// The raw IDs decide the Correct/Incorrect verdict, while the string fields hold their labels
	/// from getTriageString.
	/// </summary>
	private int correctID01;
	private int selectedID01;
	private string stringCorrectID01;
	private string stringSelectedID01;
	
	private string image02;
	private string heartRate02;
	private string respirationRate02;
	private string avpu02;
	private float refillTime02;
	private int correctID02;
	private int selectedID02;
	private string stringCorrectID02;
	private string stringSelectedID02;
	
	private string image03;
	private string heartRate03;
	private string respirationRate03;
	private string avpu03;
	private float refillTime03;
	private int correctID03;
	private int selectedID03;
	private string stringCorrectID03;
	private string stringSelectedID03;
	
	private string image04;
	private string heartRate04;
	private string respirationRate04;
	private string avpu04;
	private float refillTime04;
	private int correctID04;
	private int selectedID04;
	private string stringCorrectID04;
	private string stringSelectedID04;
	
	void Start()
	{
		//Create an instance of This Class
		instance = this;
		
		// Each UIText is built from a named font and its texture; the text instances created later
		// draw from these sets.
		DS36 = new UIText("DroidSans36", "DroidSans36.png");
		DS24 = new UIText("DroidSans24", "DroidSans24.png");
		DS18 = new UIText("DroidSans18", "DroidSans18.png");
		
		scenarioName = string.Empty;
        // A scenario number with no case leaves title, number and name empty; for example, 3 gives
        // number "03" and title "Virginia Bus".
        switch (GlobalManager.currentScenario)
        {
            case 1:
                scenarioTitleString = "The Academy";
                scenarioNum = "01";
                scenarioName = "Academy";
                break;
            case 2:
                scenarioTitleString = "Avon Valley Train";
                scenarioNum = "02";
                scenarioName = "Train";
                break;
            case 3:
                scenarioTitleString = "Virginia Bus";
                scenarioNum = "03";
                scenarioName = "Bus";
                break;
            case 4:
                scenarioTitleString = "Bristol Bombing";
                scenarioNum = "04";
                scenarioName = "City";	
                break;
        }
	}
	
	
	/// <summary>
	/// Removes every element createElements made. The title and the four panels always exist, so
	/// they are destroyed unconditionally. Each slot's picture, icons and texts are destroyed only
	/// when its casualty button was created. The background clone goes next, then
	/// ScoreManager.debriefComplete is called, and the back button itself is destroyed last.
	/// </summary>
	void buttonBackPressed(UIButton sender)
	{
		textTitle.destroy();
		debriefBG1.destroy();
		
		if(casualty01 != null){
			casualty01.destroy();
			blood01.destroy();
			heart01.destroy();
			lungs01.destroy();
			textRefillTime01.destroy();
			textHeartRate01.destroy();
			textRespirationRate01.destroy();
			textResult01.destroy();
			textSelected01.destroy();
			textCorrect01.destroy();
			textAvpu01.destroy();
		}
		
		debriefBG2.destroy();
		
		if(casualty02 != null){
		casualty02.destroy();
			blood02.destroy();
			heart02.destroy();
			lungs02.destroy();
			textRefillTime02.destroy();
			textHeartRate02.destroy();
			textRespirationRate02.destroy();
			textResult02.destroy();
			textSelected02.destroy();
			textCorrect02.destroy();
			textAvpu02.destroy();
		}
		
		debriefBG3.destroy();
		
		if(casualty03 != null){
			casualty03.destroy();
			blood03.destroy();
			heart03.destroy();
			lungs03.destroy();
			textRefillTime03.destroy();
			textHeartRate03.destroy();
			textRespirationRate03.destroy();
			textResult03.destroy();
			textSelected03.destroy();
			textCorrect03.destroy();
			textAvpu03.destroy();
		}
		
		debriefBG4.destroy();
		
		if(casualty04 != null){
			casualty04.destroy();
			blood04.destroy();
			heart04.destroy();
			lungs04.destroy();
			textRefillTime04.destroy();
			textHeartRate04.destroy();
			textRespirationRate04.destroy();
			textResult04.destroy();
			textSelected04.destroy();
			textCorrect04.destroy();
			textAvpu04.destroy();
		}
		
		
		// Unity's Destroy acts on the clone made in display; the BackgroundImage prefab itself is
		// untouched.
		Destroy(BGInstance);
		ScoreManager.debriefComplete();
		buttonBack.destroy();
	}
	
	/// <summary>
	/// Only affects later setCasualtyStats calls; image names already recorded keep the old part
	/// number.
	/// </summary>
	public static void setPartNum(string newPartNum){
		instance.partNum = newPartNum;
	}
	
	/// <summary>
	/// Routes one casualty's results to a slot by name, from "Train_01b" for slot 01 through
	/// "Train_04b" for slot 04; any other name is ignored. For example, scenarioNum "02", partNum
	/// "1" and name "Train_03b" give image03 "02_1_03". A repeated name overwrites that slot.
	/// </summary>
	public static void setCasualtyStats(string name, float heartRate, float respirationRate, float refillTime, string avpu, int correctID, int selectedID){
		switch (name)
		{
			case "Train_01b":
				instance.image01 = instance.scenarioNum +"_"+ instance.partNum +"_01";
				// Rates are rounded to whole numbers, so 72.6 is stored as "73"; a heart rate
				// under 0.5 becomes "0", which createElements uses to show the refill time as
				// "--".
				instance.heartRate01 = Mathf.RoundToInt(heartRate).ToString();
				instance.respirationRate01 = Mathf.RoundToInt(respirationRate).ToString();
				instance.refillTime01 = refillTime;
				instance.avpu01 = avpu;
				// Commas become line breaks so each comma-separated part of the awareness text is
				// drawn on its own line; for example, "A,V" becomes two lines.
				instance.avpu01 = instance.avpu01.Replace(",", "\n");
				instance.correctID01 = correctID;
				// getTriageString reads GlobalManager.triageSelected at call time, so the triage
				// system must be chosen before this call.
				instance.stringCorrectID01 = instance.getTriageString(correctID);
				instance.selectedID01 = selectedID;
				instance.stringSelectedID01 = instance.getTriageString(selectedID);
				break;
			case "Train_02b":
				instance.image02 = instance.scenarioNum +"_"+ instance.partNum +"_02";
				instance.heartRate02 = Mathf.RoundToInt(heartRate).ToString();
				instance.respirationRate02 = Mathf.RoundToInt(respirationRate).ToString();
				instance.refillTime02 = refillTime;
				instance.avpu02 = avpu;
				instance.avpu02 = instance.avpu02.Replace(",", "\n");
				instance.correctID02 = correctID;
				instance.stringCorrectID02 = instance.getTriageString(correctID);
				instance.selectedID02 = selectedID;
				instance.stringSelectedID02 = instance.getTriageString(selectedID);
				break;
			case "Train_03b":
				instance.image03 = instance.scenarioNum +"_"+ instance.partNum +"_03";
				instance.heartRate03 = Mathf.RoundToInt(heartRate).ToString();
				instance.respirationRate03 = Mathf.RoundToInt(respirationRate).ToString();
				instance.refillTime03 = refillTime;
				instance.avpu03 = avpu;
				instance.avpu03 = instance.avpu03.Replace(",", "\n");
				instance.correctID03 = correctID;
				instance.stringCorrectID03 = instance.getTriageString(correctID);
				instance.selectedID03 = selectedID;
				instance.stringSelectedID03 = instance.getTriageString(selectedID);
				break;
			case "Train_04b":
				instance.image04 = instance.scenarioNum +"_"+ instance.partNum +"_04";
				instance.heartRate04 = Mathf.RoundToInt(heartRate).ToString();
				instance.respirationRate04 = Mathf.RoundToInt(respirationRate).ToString();
				instance.refillTime04 = refillTime;
				instance.avpu04 = avpu;
				instance.avpu04 = instance.avpu04.Replace(",", "\n");
				instance.correctID04 = correctID;
				instance.stringCorrectID04 = instance.getTriageString(correctID);
				instance.selectedID04 = selectedID;
				instance.stringSelectedID04 = instance.getTriageString(selectedID);
				break;
		}
	}
	
	/// <summary>
	/// Maps a triage ID to its label under the system in GlobalManager.triageSelected. Systems 1
	/// and 2 define IDs 1 to 4, and system 3 also defines ID 5; any other ID or system leaves the
	/// result empty. For example, ID 2 gives "Priority 2: Urgent" under system 1 but "Delayed"
	/// under systems 2 and 3.
	/// </summary>
	string getTriageString (int ID){
		string newString = string.Empty;
		switch (GlobalManager.triageSelected)
		{
			case 1:
			switch (ID)
			{
				case 1:
					newString = "Priority 1: Immediate";
					break;
				case 2:
					newString = "Priority 2: Urgent";
					break;
				case 3:
					newString = "Priority 3: Delayed";
					break;
				case 4:
					newString = "Dead";
					break;
			}
			break;
			case 2:
			switch (ID)
			{
				case 1:
					newString = "Immediate";
					break;
				case 2:
					newString = "Delayed";
					break;
				case 3:
					newString = "Minor";
					break;
				case 4:
					newString = "Expectant";
					break;
			}
			break;
			case 3:
			switch (ID)
			{
				case 1:
					newString = "Immediate";
					break;
				case 2:
					newString = "Delayed";
					break;
				case 3:
					newString = "Minimal";
					break;
				case 4:
					newString = "Expectant";
					break;
				case 5:
					newString = "Dead";
					break;
			}
			break;
		}
		return newString;
	}
	
	/// <summary>
	/// Static entry point that clones the background prefab and builds all the UI; call it after
	/// every setCasualtyStats call, because createElements reads the slot fields only once.
	/// </summary>
	public static void display(){
		
		instance.BGInstance = Instantiate(instance.BackgroundImage);
		
		instance.createElements();
		
	}

	/// <summary>
	/// Lays out the title, back button and four panels, then for each slot with an image name its
	/// casualty picture, vital icons and texts. Right-column slots repeat the left layout shifted
	/// 512 pixels in x (5 to 517, 270 to 782). Bottom slots shift most y positions by 335 (90 to
	/// 425, 165 to 500).
	/// </summary>
	void createElements()
	{
		textTitle = DS36.addTextInstance(scenarioTitleString, 0, 0, 1, 18);
		textTitle.pixelsFromTop(20);
		
		buttonBack = UIButton.create(MCTGUI, "Back_Red.png", "Back_Red.png", 0, 0, 20);
		buttonBack.pixelsFromTopLeft(20, 20);
		// Teardown hangs off this button alone, and the handler destroys the button as well.
		buttonBack.onTouchUpInside += buttonBackPressed;
		buttonBack.touchDownSound = buttonSound;
		
		debriefBG1 = UIButton.create(MCTGUI, "DebriefBG.png", "DebriefBG.png", 0, 0, 20);
		debriefBG1.pixelsFromTopLeft(85, 3);
		
		// Shared by all four slots; each slot assigns them again before use.
		int posRefillTime, posHeartRate, posRespirationRate, posResult;
		string tempRefillTime, tempResult;
		
		if(image01 != null){
			casualty01 = UIButton.create (MCTGUI, image01 +".png", image01 +".png", 0, 0, 18);
			casualty01.pixelsFromTopLeft(90, 5);
			
			blood01 = UIButton.create  (MCTGUI, "blood.png", "blood.png", 0, 0, 18);
			blood01.pixelsFromTopLeft(100, 240);
			heart01 = UIButton.create  (MCTGUI, "heart.png", "heart.png", 0, 0, 18);
			heart01.pixelsFromTopLeft(100, 330);
			lungs01 = UIButton.create  (MCTGUI, "lungs.png", "lungs.png", 0, 0, 18);
			lungs01.pixelsFromTopLeft(100, 430);
			
			// The refill label is ">2" by default, "<2" when the stored refill time is exactly 1,
			// and "--" whenever the heart rate text is "0", which overrides either.
			tempRefillTime = ">2";
			if(refillTime01 == 1){
				tempRefillTime = "<2";
			}
			if(heartRate01 == "0"){
				tempRefillTime = "--";
			}
			textRefillTime01 = DS18.addTextInstance(tempRefillTime +" sec",0,0,1,18);
			// Centres the text on x 270: a text 60 pixels wide gets a half width of 30 and starts
			// at 240. The width is known only once the instance exists, so it is created first and
			// positioned afterwards.
			posRefillTime = 270 - Mathf.RoundToInt(textRefillTime01.width / 2);
			textRefillTime01.pixelsFromTopLeft(165, posRefillTime);
			
			textHeartRate01 = DS18.addTextInstance(heartRate01 +" / min",0,0,1,18);
			posHeartRate = 367 - Mathf.RoundToInt(textHeartRate01.width / 2);
			textHeartRate01.pixelsFromTopLeft(165, posHeartRate);
			
			textRespirationRate01 = DS18.addTextInstance(respirationRate01 +" / min",0,0,1,18);
			posRespirationRate = 462 - Mathf.RoundToInt(textRespirationRate01.width / 2);
			textRespirationRate01.pixelsFromTopLeft(165, posRespirationRate);
			
			textAvpu01 = DS18.addTextInstance("Awareness: "+ avpu01,0,0,1,18);
			// Reuses the refill-time x position so the awareness text lines up with the refill
			// label's left edge.
			textAvpu01.pixelsFromTopLeft(190, posRefillTime);
			
			tempResult = "Incorrect";
			// The verdict is "Correct" only when the raw IDs match; for example, selected 2 and
			// correct 1 gives "Incorrect".
			if(selectedID01 == correctID01){
				tempResult = "Correct";
			}
			textResult01 = DS24.addTextInstance(tempResult, 0,0,1,18);
			posResult = 360 - Mathf.RoundToInt(textResult01.width / 2);
			textResult01.pixelsFromTopLeft(250, posResult);
			
			// The newline and three spaces put the label on an indented second line.
			textSelected01 = DS24.addTextInstance("You selected:\n   " + stringSelectedID01, 0,0,1,18);
			textSelected01.pixelsFromTopLeft(280, 10);
			
			textCorrect01 = DS24.addTextInstance("The correct answer:\n   " + stringCorrectID01, 0,0,1,18);
			textCorrect01.pixelsFromTopLeft(340, 10);
		}
		
		
		
		// The panel is created whether or not slot 02 has data, so an empty slot still shows its
		// background.
		debriefBG2 = UIButton.create(MCTGUI, "DebriefBG.png", "DebriefBG.png", 0, 0, 20);
		debriefBG2.pixelsFromTopRight(85, 3);
		// Same layout as slot 01 shifted 512 pixels right: the centres move from 270, 367, 462 and
		// 360 to 782, 879, 974 and 872.
		if(image02 != null){
			casualty02 = UIButton.create(MCTGUI, image02 +".png", image02 +".png", 0, 0, 18);
			casualty02.pixelsFromTopLeft(90, 517);
			blood02 = UIButton.create(MCTGUI, "blood.png", "blood.png", 0, 0, 18);
			blood02.pixelsFromTopLeft(100, 752);
			heart02 = UIButton.create(MCTGUI, "heart.png", "heart.png", 0, 0, 18);
			heart02.pixelsFromTopLeft(100, 842);
			lungs02 = UIButton.create(MCTGUI, "lungs.png", "lungs.png", 0, 0, 18);
			lungs02.pixelsFromTopLeft(100, 942);
			
			tempRefillTime = ">2";
			if(refillTime02 == 1){
				tempRefillTime = "<2";
			}
			if(heartRate02 == "0"){
				tempRefillTime = "--";
			}
			textRefillTime02 = DS18.addTextInstance(tempRefillTime +" sec", 0,0,1,18);
			posRefillTime = 782 - Mathf.RoundToInt(textRefillTime02.width / 2);
			textRefillTime02.pixelsFromTopLeft(165, posRefillTime);
			
			textHeartRate02 = DS18.addTextInstance(heartRate02 +" / min", 0,0,1,18);
			posHeartRate = 879 - Mathf.RoundToInt(textHeartRate02.width / 2);
			textHeartRate02.pixelsFromTopLeft(165, posHeartRate);
			
			textRespirationRate02 = DS18.addTextInstance(respirationRate02 +" / min", 0,0,1,18);
			posRespirationRate = 974 - Mathf.RoundToInt(textRespirationRate02.width / 2);
			textRespirationRate02.pixelsFromTopLeft(165, posRespirationRate);
			
			textAvpu02 = DS18.addTextInstance("Awareness: "+ avpu02, 0,0,1,18);
			textAvpu02.pixelsFromTopLeft(190, posRefillTime);
			
			tempResult = "Incorrect";
			if(selectedID02 == correctID02){
				tempResult = "Correct";
			}
			textResult02 = DS24.addTextInstance(tempResult, 0,0,1,18);
			posResult = 872 - Mathf.RoundToInt(textResult02.width / 2);
			textResult02.pixelsFromTopLeft(250, posResult);
			
			textSelected02 = DS24.addTextInstance("You selected:\n   " + stringSelectedID02, 0,0,1,18);
			textSelected02.pixelsFromTopLeft(290, 522);
			
			textCorrect02 = DS24.addTextInstance("The correct answer:\n   " + stringCorrectID02, 0,0,1,18);
			textCorrect02.pixelsFromTopLeft(350, 522);
		}
		
		debriefBG3 = UIButton.create(MCTGUI, "DebriefBG.png", "DebriefBG.png", 0, 0, 20);
		debriefBG3.pixelsFromBottomLeft(20, 3);
		// Same layout as slot 01 moved down: the icons and vitals by 335 pixels, the verdict to y
		// 605 and the answer texts to 615 and 675.
		if(image03 != null){
			casualty03 = UIButton.create (MCTGUI, image03 +".png", image03 +".png", 0, 0, 18);
			casualty03.pixelsFromTopLeft(425, 5);
			blood03 = UIButton.create(MCTGUI, "blood.png", "blood.png", 0, 0, 18);
			blood03.pixelsFromTopLeft(435, 240);
			heart03 = UIButton.create(MCTGUI, "heart.png", "heart.png", 0, 0, 18);
			heart03.pixelsFromTopLeft(435, 330);
			lungs03 = UIButton.create(MCTGUI, "lungs.png", "lungs.png", 0, 0, 18);
			lungs03.pixelsFromTopLeft(435, 430);
			
			tempRefillTime = ">2";
			if(refillTime03 == 1){
				tempRefillTime = "<2";
			}
			if(heartRate03 == "0"){
				tempRefillTime = "--";
			}
			textRefillTime03 = DS18.addTextInstance(tempRefillTime +" sec",0,0,1,18);
			posRefillTime = 270  - Mathf.RoundToInt(textRefillTime03.width / 2);
			textRefillTime03.pixelsFromTopLeft(500, posRefillTime);
			
			textHeartRate03 = DS18.addTextInstance(heartRate03 +" / min",0,0,1,18);
			posHeartRate = 367 - Mathf.RoundToInt(textHeartRate03.width / 2);
			textHeartRate03.pixelsFromTopLeft(500, posHeartRate);
			
			textRespirationRate03 = DS18.addTextInstance(respirationRate03 +" / min",0,0,1,18);
			posRespirationRate = 462 - Mathf.RoundToInt(textRespirationRate03.width / 2);
			textRespirationRate03.pixelsFromTopLeft(500, posRespirationRate);
			
			textAvpu03 = DS18.addTextInstance("Awareness: "+ avpu03, 0,0,1,18);
			textAvpu03.pixelsFromTopLeft(525, posRefillTime);
			
			tempResult = "Incorrect";
			if(selectedID03 == correctID03){
				tempResult = "Correct";
			}
			textResult03 = DS24.addTextInstance(tempResult, 0,0,1,18);
			posResult = 360 - Mathf.RoundToInt(textResult03.width / 2);
			textResult03.pixelsFromTopLeft(605, posResult);
			
			textSelected03 = DS24.addTextInstance("You selected:\n   " + stringSelectedID03, 0,0,1,18);
			textSelected03.pixelsFromTopLeft(615, 10);
			
			textCorrect03 = DS24.addTextInstance("The correct answer:\n   " + stringCorrectID03, 0,0,1,18);
			textCorrect03.pixelsFromTopLeft(675, 10);
		}
		
		debriefBG4 = UIButton.create(MCTGUI, "DebriefBG.png", "DebriefBG.png", 0, 0, 20);
		debriefBG4.pixelsFromBottomRight(20, 3);
		// Combines slot 02's shift to the right with slot 03's shift downward.
		if(image04 != null){
			casualty04 = UIButton.create(MCTGUI, image04 +".png", image04 +".png", 0, 0, 18);
			casualty04.pixelsFromTopLeft(425, 517);
			blood04 = UIButton.create(MCTGUI, "blood.png", "blood.png", 0, 0, 18);
			blood04.pixelsFromTopLeft(435, 752);
			heart04 = UIButton.create(MCTGUI, "heart.png", "heart.png", 0, 0, 18);
			heart04.pixelsFromTopLeft(435, 842);
			lungs04 = UIButton.create(MCTGUI, "lungs.png", "lungs.png", 0, 0, 18);
			lungs04.pixelsFromTopLeft(435, 942);
			
			tempRefillTime = ">2";
			if(refillTime04 == 1){
				tempRefillTime = "<2";
			}
			if(heartRate04 == "0"){
				tempRefillTime = "--";
			}
			textRefillTime04 = DS18.addTextInstance(tempRefillTime +" sec",0,0,1,18);
			posRefillTime = 782  - Mathf.RoundToInt(textRefillTime04.width / 2);
			textRefillTime04.pixelsFromTopLeft(500, posRefillTime);
			
			textHeartRate04 = DS18.addTextInstance(heartRate04 +" / min",0,0,1,18);
			posHeartRate = 879 - Mathf.RoundToInt(textHeartRate04.width / 2);
			textHeartRate04.pixelsFromTopLeft(500, posHeartRate);
			
			textRespirationRate04 = DS18.addTextInstance(respirationRate04 +" / min",0,0,1,18);
			posRespirationRate = 974 - Mathf.RoundToInt(textRespirationRate04.width / 2);
			textRespirationRate04.pixelsFromTopLeft(500, posRespirationRate);
			
			textAvpu04 = DS18.addTextInstance("Awareness: "+ avpu04, 0,0,1,18);
			textAvpu04.pixelsFromTopLeft(525, posRefillTime);
			
			tempResult = "Incorrect";
			if(selectedID04 == correctID04){
				tempResult = "Correct";
			}
			textResult04 = DS24.addTextInstance(tempResult, 0,0,1,18);
			posResult = 872 - Mathf.RoundToInt(textResult04.width / 2);
			textResult04.pixelsFromTopLeft(605, posResult);
			
			textSelected04 = DS24.addTextInstance("You selected:\n   " + stringSelectedID04, 0,0,1,18);
			textSelected04.pixelsFromTopLeft(615, 522);
			
			textCorrect04 = DS24.addTextInstance("The correct answer:\n   " + stringCorrectID04, 0,0,1,18);
			textCorrect04.pixelsFromTopLeft(675, 522);
		}
		
		
	}
	
}
