/*
 * Drives the scenario selection screen: a sideways carousel of four scenario cards, a title for
 * the centred card, three triage mode buttons, a back button and a hidden one-button dialog. Start
 * reads the completion flags from PlayerPrefs first, because they decide which card images are
 * built and which centred cards may launch. It then builds the UI and places the carousel from
 * GlobalManager.currentScenario. Swipes and taps on side cards slide cards between five fixed
 * slots, and each move rewrites currentScenario and the per-card slot fields that the tap handlers
 * read next. Tapping the centred card stores its number in GlobalManager and loads another scene
 * after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioManager : MonoBehaviour {

	public UIToolkit MCTGUI;
	public AudioClip buttonSound;
	public float animationTiming = 0.6f;
	public AudioClip swipeSound;
	
	// Title Text
	private UITextInstance textTitleAcademy;
	private UITextInstance textTitleAvon;
	private UITextInstance textTitleVirginia;
	private UITextInstance textTitleBristol;
	
	// Scenario Position Buttons
	private UIButton buttonUnlockAll;
	private UIButton buttonTriageSieve;
	private UIButton buttonTriageSTART;
	private UIButton buttonTriageSALT;
	private UIButton buttonRestore;
	private UIButton buttonBack;
	private UIButton buttonIntro;
	private UIButton buttonTrain;
	private UIButton buttonBus;
	private UIButton buttonCity;
	
	/// <summary>
	/// Slot index, 0 to 4, that each card currently occupies; slot 2 is the centred, full-size
	/// card. Every carousel move rewrites all four together, and the tap handlers switch on them to
	/// choose between sliding the carousel and launching.
	/// </summary>
	private int introPosition;
	private int trainPosition;
	private int busPosition;
	private int cityPosition;
	
	// OpenED Lock Status
	private int isSTARTUnlocked;
		
	// SAVED Lock Status
	private int isSALTUnlocked;
	
	// Global Varible Flags
	// 3 = 3 Friends invited
	private int intTotalFriendsInvited;

	// Lock Status
	private int isAllUnlocked;
	// 4 = Default
	// 0 = Locked
	// 1 = Unlocked
	private int isIntroComplete;
	private int isTrainComplete;
	private int isBusComplete;
	private int isBusUnlocked;
	private int isCityUnlocked;
	
	public Texture2D shareImage;
	
	// HUD text
	private UIText DS30;			// used for big titles
	private UIText DS24;			// used for triage text
		
	private UITextInstance textTriageSieve;
	private UITextInstance textTriageSTART;
	private UITextInstance textTriageSALT;
	private UITextInstance textDialog;		// used for new unlocked text
	
	// Dialogs
	private UIButton buttonDialogBG;
	private UIButton buttonYes;
	/// <summary>
	/// Guards createDialog and destroyDialog so the dialog parts are shown or hidden only once per
	/// open and close.
	/// </summary>
	private bool dialogActive;
	
	// Animation Arrangements
	private Vector3 positionZero = new Vector3(-300, -100, 20);
	/// <summary>
	/// Five card slots along x, from positionZero at -300 to positionFour at 1044. Slot 2 holds the
	/// selected card at scale 1, slots 1 and 3 hold its neighbours at 0.75, and slots 0 and 4 hold
	/// the cards beyond them.
	/// </summary>
	private Vector3 positionOne= new Vector3(20, -100, 20);
	private Vector3 positionTwo = new Vector3(329, -100, 20);
	private Vector3 positionThree = new Vector3(730, -100, 20);
	private Vector3 positionFour = new Vector3(1044, -100, 20);
	
	// 0 = SOLO
	// 1 = IntroPosition, 2 = TrainPosition, 3 = BusPosition, 4 = CityPosition
	// Array Number is Current Arrangement
	// Static States
	private int[] scenarioLocked = new int[5];
	
	// 0 = MAIN MENU
	// 1 = Intro, 2 = Train, 3 = Bus, 4 = City
	// Which Scenario is Current
	private int currentScenario = 1;
	
	private string shareMessage = "Check out this awesome Mass Casualty Triage Simulator! http://sim-app.example @casualty_sim_app";
	
	// Link to website
	private string shareURL = "http://sim-app.example";
	
	
	/// <summary>
	/// Order matters: getStates must run before the cards are built, since the complete flags pick
	/// plain or overlay images. initialiseTriageSelect and initialiseScenarios must come last,
	/// after the buttons and titles they touch exist.
	/// </summary>
	void Start () {
		
		getStates();
		
		// UI HUD Setup
		DS30 = new UIText("DroidSans30","DroidSans30.png");
		DS24 = new UIText("DroidSans24","DroidSans24.png");
		
		// The dialog parts are built once and kept hidden; createDialog and destroyDialog only
		// toggle them.
		buttonYes = UIButton.create(MCTGUI, "Yes.png", "Yes.png", 0, 0, 17);
			buttonYes.pixelsFromTopLeft(167, 584);
			buttonYes.onTouchUpInside += buttonYesPressed;
			buttonYes.touchDownSound = buttonSound;
			buttonYes.hidden = true;
		
			textDialog = DS24.addTextInstance("Initial Dialog Text", 0f, 0f, 1, 17);
			textDialog.pixelsFromTop(120);
			textDialog.hidden = true;
		
			buttonDialogBG = UIButton.create(MCTGUI, "ConfirmationBG.png", "ConfirmationBG.png", 0, 0, 18);
			buttonDialogBG.pixelsFromTop(100);
			buttonDialogBG.hidden = true;
		
		buttonBack = UIButton.create(MCTGUI, "Back.png", "Back.png", 0, 0, 20);
			buttonBack.pixelsFromTopLeft(20, 20);
			buttonBack.onTouchUpInside += buttonBackPressed;
			buttonBack.touchDownSound = buttonSound;
			
		// Title Text
		textTitleAcademy = DS30.addTextInstance("The Academy", 0f, 0f, 1, 19);
			textTitleAcademy.pixelsFromTop(50);
		
		textTitleAvon = DS30.addTextInstance("Avon Valley Train", 0f, 0f, 1, 19);
			textTitleAvon.pixelsFromTop(50);
		
		textTitleVirginia = DS30.addTextInstance("Virginia Bus", 0f, 0f, 1, 19);
			textTitleVirginia.pixelsFromTop(50);
		
		textTitleBristol = DS30.addTextInstance("Bristol Bombing", 0f, 0f, 1, 19);
			textTitleBristol.pixelsFromTop(50);
			
			textTitleAcademy.hidden = true;
			textTitleAvon.hidden = true;
			textTitleVirginia.hidden = true;
			textTitleBristol.hidden = true;
			
		// Scenario Positions
		buttonIntro = UIButton.create (MCTGUI, "Academy.png", "Academy.png", -500, 500, 20);
			// Cards are created at (-500, 500) and moved into their slots by initialiseScenarios
			// at the end of Start.
			buttonIntro.onTouchUpInside += buttonIntroPressed;
		
		// A card gets its plain image only when the scenario before it is complete, otherwise the
		// overlay image; the Academy card has no such check.
		if(isIntroComplete == 1)
		{
			buttonTrain = UIButton.create (MCTGUI, "Train.png", "Train.png", -500, 500, 20);
		} else {
			buttonTrain = UIButton.create (MCTGUI, "TrainOverlay.png", "TrainOverlay.png", -500, 500, 20);
		}
		
			buttonTrain.onTouchUpInside += buttonTrainPressed;
		
		if(isTrainComplete == 1)
		{
			buttonBus = UIButton.create (MCTGUI, "Bus.png", "Bus.png", -500, 500, 20);
		} else {
			buttonBus = UIButton.create (MCTGUI, "BusOverlay.png", "BusOverlay.png", -500, 500, 20);
		}
		
			buttonBus.onTouchUpInside += buttonBusPressed;
			
		if(isBusComplete == 1)
		{
			buttonCity = UIButton.create (MCTGUI, "City.png", "City.png", -500, 500, 20);
		} else {
			buttonCity = UIButton.create (MCTGUI, "CityOverlay.png", "CityOverlay.png", -500, 500, 20);
		}
		
			buttonCity.onTouchUpInside += buttonCityPressed;
		
		// Triage Select
		buttonTriageSieve = UIButton.create(MCTGUI, "TriageSieve.png", "TriageSieve.png", 0, 0, 20);
		buttonTriageSieve.centerize();
		buttonTriageSieve.pixelsFromBottomLeft(68, 70);
		buttonTriageSieve.onTouchUpInside += buttonTriageSievePressed;
		buttonTriageSieve.touchDownSound = buttonSound;
		
			textTriageSieve = DS30.addTextInstance("Sieve", 0f, 0f, 1, 19);
			textTriageSieve.pixelsFromBottomLeft(18, 130);
		
		buttonTriageSTART = UIButton.create(MCTGUI, "TriageSTART.png", "TriageSTART.png", 0, 0, 20);
		buttonTriageSTART.pixelsFromBottom(68);
		buttonTriageSTART.onTouchUpInside += buttonTriageSTARTPressed;
		buttonTriageSTART.touchDownSound = buttonSound;
			
			textTriageSTART = DS30.addTextInstance("START", 0f, 0f, 1, 19);
			textTriageSTART.pixelsFromBottom(18);
		
		buttonTriageSALT = UIButton.create(MCTGUI, "TriageSALT.png", "TriageSALT.png", 0, 0, 20);
		buttonTriageSALT.pixelsFromBottomRight(68, 70);
		buttonTriageSALT.onTouchUpInside += buttonTriageSALTPressed;
		buttonTriageSALT.touchDownSound = buttonSound;
		
			textTriageSTART = DS30.addTextInstance("SALT", 0f, 0f, 1, 19);
			textTriageSTART.pixelsFromBottomRight(18, 148);
		
		// Reapplies the triage choice held in GlobalManager by calling the matching press handler,
		// which enlarges that button.
		initialiseTriageSelect();
		initialiseScenarios();
		
		// One detector covers the whole screen, so a swipe anywhere moves the carousel.
		UISwipeDetector swipeDetector = UISwipeDetector.create(new Rect (0, 0,Screen.width, Screen.height), 1);
        swipeDetector.onSwipe += detectedSwipe;
	}
	void OnDestroy()
    {
	}
	
	/// <summary>
	/// A right swipe shows the previous scenario, and any other direction, up and down included,
	/// shows the next one. Nothing happens at the ends: Academy for right, Bristol for left. Each
	/// case plays the swipe sound, animates cards one slot, updates the title and StatsManager,
	/// then sets the slot fields to match the matching setXCentre layout.
	/// </summary>
	void detectedSwipe (UISwipeDetector sender, SwipeDirection direction)
	{
		// Right
		if(direction == SwipeDirection.right)
		{
			switch(currentScenario)
			{
				case 1: break;
				case 2:
					// Example, Train to Academy: bus goes 3 to 4, train 2 to 3 shrinking to 0.75,
					// intro 1 to 2 growing to 1. City already waits at slot 4, so it is not moved
					// and ends sharing that slot with bus.
					audio.PlayOneShot(swipeSound);
					moveToPositionFourRight(buttonBus);
					moveToPositionThreeRight(buttonTrain);
					moveToPositionTwoRight(buttonIntro);
					
					setTitleText("The Academy");
					currentScenario = 1;
					
					StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
					
					// Readjust Global Numbers
					introPosition = 2;
					trainPosition = 3;
					busPosition = 4;
					cityPosition = 4;
					break;
				case 3:
					audio.PlayOneShot(swipeSound);
					moveToPositionFourRight(buttonCity);
					moveToPositionThreeRight(buttonBus);
					moveToPositionTwoRight(buttonTrain);
					moveToPositionOneRight(buttonIntro);
					
					setTitleText("Avon Valley Train");
					currentScenario = 2;
					
					StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
					
					// Readjust Global Numbers
					introPosition = 1;
					trainPosition = 2;
					busPosition = 3;
					cityPosition = 4;
					break;
				case 4:
					audio.PlayOneShot(swipeSound);
					moveToPositionThreeRight(buttonCity);
					moveToPositionTwoRight(buttonBus);
					moveToPositionOneRight(buttonTrain);
					
					setTitleText("Virginia Bus");
					currentScenario = 3;
					StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
					
					// Readjust Global Numbers
					introPosition = 0;
					trainPosition = 1;
					busPosition = 2;
					cityPosition = 3;
					break;
			}
		// Left
		} else {

			switch(currentScenario)
			{
				case 1:
					audio.PlayOneShot(swipeSound);
					moveToPositionOneLeft(buttonIntro);
					moveToPositionTwoLeft(buttonTrain);
					moveToPositionThreeLeft(buttonBus);
					
					setTitleText("Avon Valley Train");
					currentScenario = 2;
					
					StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
					
					// Readjust Global Numbers
					introPosition = 1;
					trainPosition = 2;
					busPosition = 3;
					cityPosition = 4;
					break;
				case 2:
					audio.PlayOneShot(swipeSound);
					// Example, Train to Bus: intro 1 to 0, train 2 to 1 shrinking, bus 3 to 2
					// growing, city 4 to 3, giving the slots 0, 1, 2, 3 set below.
					moveToPositionZeroLeft(buttonIntro);
					moveToPositionOneLeft(buttonTrain);
					moveToPositionTwoLeft(buttonBus);
					moveToPositionThreeLeft(buttonCity);
					
					setTitleText("Virginia Bus");
					currentScenario = 3;
					
					StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
					
					// Readjust Global Numbers
					introPosition = 0;
					trainPosition = 1;
					busPosition = 2;
					cityPosition = 3;
					break;
				case 3:
					audio.PlayOneShot(swipeSound);
					// Intro is already at slot 0, so only the other three cards move; intro and
					// train then both rest at slot 0.
					moveToPositionZeroLeft(buttonTrain);
					moveToPositionOneLeft(buttonBus);
					moveToPositionTwoLeft(buttonCity);
					
					setTitleText("Bristol Bombing");
					currentScenario = 4;
					
					StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
					
					// Readjust Global Numbers
					introPosition = 0;
					trainPosition = 0;
					busPosition = 1;
					cityPosition = 2;
					break;
				case 4: break;
			}
		}
	}
	
	/// <summary>
	/// Starts a scale tween over animationTiming with sinusoidal easing, then yields the
	/// animation's chain().
	/// </summary>
	IEnumerator scaleScenarioTo(UIButton button, Vector3 targetScale)
	{
		UIAnimation ani = button.scaleTo(animationTiming, targetScale, Easing.Sinusoidal.easeInOut);
		yield return ani.chain();
	}
	
	/// <summary>
	/// Starts a move tween from startPosition to targetPosition over animationTiming and yields one
	/// frame; the coroutine does not step the movement itself.
	/// </summary>
	IEnumerator positionScenarioTo(UIButton button, Vector3 startPosition, Vector3 targetPosition)
	{
		button.positionFromTo(animationTiming, startPosition, targetPosition, Easing.Sinusoidal.easeInOut);
		yield return null;
	}
	
	/// <summary>
	/// Left moves take a card one slot toward slot 0 and Right moves one slot toward slot 4. Each
	/// starts from the neighbouring slot's position, so a card that is elsewhere starts its tween
	/// from that slot anyway.
	/// </summary>
	void moveToPositionZeroLeft(UIButton scenario)
	{
		StartCoroutine(positionScenarioTo(scenario, positionOne, positionZero));
	}
	/// <summary>
	/// Leaving the centre for slot 1 shrinks the card to 0.75.
	/// </summary>
	void moveToPositionOneLeft(UIButton scenario)
	{
		StartCoroutine(scaleScenarioTo(scenario, new Vector3(0.75f, 0.75f, 1)));
		StartCoroutine(positionScenarioTo(scenario, positionTwo, positionOne));
	}
	/// <summary>
	/// Entering the centre from the right grows the card to full size.
	/// </summary>
	void moveToPositionTwoLeft(UIButton scenario)
	{
		StartCoroutine(scaleScenarioTo(scenario, new Vector3(1f, 1f, 1)));
		StartCoroutine(positionScenarioTo(scenario, positionThree, positionTwo));
	}
	/// <summary>
	/// Scale is set at once, not tweened, before the card slides in from slot 4.
	/// </summary>
	void moveToPositionThreeLeft(UIButton scenario)
	{
		scenario.scale = new Vector3(0.75f, 0.75f, 1);
		StartCoroutine(positionScenarioTo(scenario, positionFour, positionThree));
	}
	void moveToPositionOneRight(UIButton scenario)
	{
		StartCoroutine(positionScenarioTo(scenario, positionZero, positionOne));
	}
	/// <summary>
	/// Entering the centre from the left grows the card to full size.
	/// </summary>
	void moveToPositionTwoRight(UIButton scenario)
	{
		StartCoroutine(scaleScenarioTo(scenario, new Vector3(1f, 1f, 1)));
		StartCoroutine(positionScenarioTo(scenario, positionOne, positionTwo));
	}
	/// <summary>
	/// Leaving the centre for slot 3 shrinks the card to 0.75.
	/// </summary>
	void moveToPositionThreeRight(UIButton scenario)
	{
		StartCoroutine(scaleScenarioTo(scenario, new Vector3(0.75f, 0.75f, 1)));
		StartCoroutine(positionScenarioTo(scenario, positionTwo, positionThree));
	}
	void moveToPositionFourRight(UIButton scenario)
	{
		StartCoroutine(positionScenarioTo(scenario, positionThree, positionFour));
	}

	/// <summary>
	/// Restores the carousel to the scenario stored in GlobalManager. Any value outside 1 to 4
	/// leaves the cards at their creation position, all titles hidden and every slot field at 0.
	/// </summary>
	void initialiseScenarios()
	{
		switch(GlobalManager.currentScenario)
		{
			case 1: setAcademyCentre(); break;
			case 2: setTrainCentre(); break;
			case 3: setBusCentre(); break;
			case 4: setCityCentre(); break;
		}
	}
	
	/// <summary>
	/// Sets scales, positions and slot fields directly, with no animation, for the Academy centred.
	/// Bus and city both rest at slot 4, so cityPosition is 4. It calls StatsManager.setScenario,
	/// while the animated moves call updateScenario.
	/// </summary>
	void setAcademyCentre()
	{
		currentScenario = 1;
		setTitleText("The Academy");
		
		StatsManager.setScenario(currentScenario);
				
		// Initialise Scale
		buttonIntro.scale = new Vector3(1f, 1f, 1);
		buttonTrain.scale = new Vector3(0.75f, 0.75f, 1);
		buttonBus.scale = new Vector3(0.75f, 0.75f, 1);
		buttonCity.scale = new Vector3(0.75f, 0.75f, 1);
		
		// Initialise Position
		buttonIntro.position = positionTwo;
		buttonTrain.position = positionThree;
		buttonBus.position = positionFour;
		buttonCity.position = positionFour;
		
		// Scenario Locations
		introPosition = 2;
		trainPosition = 3;
		busPosition = 4;
		cityPosition = 4;
	}
	
	void setTrainCentre()
	{
		currentScenario = 2;
		setTitleText("Avon Valley Train");
		
		StatsManager.setScenario(currentScenario);
		
		// Initialise Scale
		buttonIntro.scale = new Vector3(0.75f, 0.75f, 1);
		buttonTrain.scale = new Vector3(1, 1f, 1);
		buttonBus.scale = new Vector3(0.75f, 0.75f, 1);
		buttonCity.scale = new Vector3(0.75f, 0.75f, 1);
		
		// Initialise Position
		buttonIntro.position = positionOne;
		buttonTrain.position = positionTwo;
		buttonBus.position = positionThree;
		buttonCity.position = positionFour;
		
		// Scenario Locations
		introPosition = 1;
		trainPosition = 2;
		busPosition = 3;
		cityPosition = 4;
	}
	
	void setBusCentre()
	{
		currentScenario = 3;
		setTitleText("Virginia Bus");
		
		StatsManager.setScenario(currentScenario);
		
		// Initialise Scale
		buttonIntro.scale = new Vector3(0.75f, 0.75f, 1);
		buttonTrain.scale = new Vector3(0.75f, 0.75f, 1);
		buttonBus.scale = new Vector3(1, 1f, 1);
		buttonCity.scale = new Vector3(0.75f, 0.75f, 1);
		
		// Initialise Position
		buttonIntro.position = positionZero;
		buttonTrain.position = positionOne;
		buttonBus.position = positionTwo;
		buttonCity.position = positionThree;
		
		// Scenario Locations
		introPosition = 0;
		trainPosition = 1;
		busPosition = 2;
		cityPosition = 3;
	}
	
	/// <summary>
	/// With Bristol centred, intro and train both rest at slot 0.
	/// </summary>
	void setCityCentre()
	{
		currentScenario = 4;
		setTitleText("Bristol Bombing");
		
		StatsManager.setScenario(currentScenario);
		
		// Initialise Scale
		buttonIntro.scale = new Vector3(0.75f, 0.75f, 1);
		buttonTrain.scale = new Vector3(0.75f, 0.75f, 1);
		buttonBus.scale = new Vector3(0.75f, 0.75f, 1);
		buttonCity.scale = new Vector3(1f, 1f, 1);
		
		// Initialise Position
		buttonIntro.position = positionZero;
		buttonTrain.position = positionZero;
		buttonBus.position = positionOne;
		buttonCity.position = positionTwo;
		
		// Scenario Locations
		introPosition = 0;
		trainPosition = 0;
		busPosition = 1;
		cityPosition = 2;
	}
	
	/// <summary>
	/// Tapping the Academy card in slot 1 slides the carousel one step right. In slot 2 it launches
	/// at once with no completion check, and in slot 0 nothing happens.
	/// </summary>
	void buttonIntroPressed (UIButton sender)
	{
		switch(introPosition)
		{
			case 1: // hidden on left
				
				moveToPositionFourRight(buttonBus);
				moveToPositionThreeRight(buttonTrain);
				moveToPositionTwoRight(buttonIntro);
		
				setTitleText("The Academy");
				currentScenario = 1;
				StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
				
				// Readjust Global Numbers
				introPosition = 2;
				trainPosition = 3;
				busPosition = 4;
				cityPosition = 4;
				break;
			case 2: // CURRENT POSITION
				GlobalManager.currentScenario = 1;
				StartCoroutine(loadScenarioAction());
				break;
		}	
	}
	
	/// <summary>
	/// The Train card slides the carousel from slot 1 or slot 3, and launches from slot 2 only when
	/// isIntroComplete is 1.
	/// </summary>
	void buttonTrainPressed (UIButton sender)
	{
		switch(trainPosition)
		{
			case 1: // hidden on left
				
				moveToPositionFourRight(buttonCity);
				moveToPositionThreeRight(buttonBus);
				moveToPositionTwoRight(buttonTrain);
				moveToPositionOneRight(buttonIntro);
					
				setTitleText("Avon Valley Train");
				currentScenario = 2;
				StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
				
				// Readjust Global Numbers
				introPosition = 1;
				trainPosition = 2;
				busPosition = 3;
				cityPosition = 4;
				break;
			case 2: // CURRENT POSITION
				if(isIntroComplete == 1)
				{
					GlobalManager.currentScenario = 2;
					StartCoroutine(loadScenarioAction());
					
				}
				break;
			case 3: // hidden on right
			
				moveToPositionOneLeft(buttonIntro);
				moveToPositionTwoLeft(buttonTrain);
				moveToPositionThreeLeft(buttonBus);
					
				setTitleText("Avon Valley Train");
				currentScenario = 2;
				StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
				
				// Readjust Global Numbers
				introPosition = 1;
				trainPosition = 2;
				busPosition = 3;
				cityPosition = 4;
				break;
		}
	}
	
	/// <summary>
	/// The Bus card follows the same pattern, launching from slot 2 only when isTrainComplete is 1.
	/// </summary>
	void buttonBusPressed (UIButton sender)
	{
		switch(busPosition)
		{
			case 1: // hidden on left
			
				moveToPositionThreeRight(buttonCity);
				moveToPositionTwoRight(buttonBus);
				moveToPositionOneRight(buttonTrain);
	
				setTitleText("Virginia Bus");
				currentScenario = 3;
				StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
				
				// Readjust Global Numbers
				introPosition = 0;
				trainPosition = 1;
				busPosition = 2;
				cityPosition = 3;
				break;
			case 2: // CURRENT POSITION
				if(isTrainComplete == 1)
				{
					GlobalManager.currentScenario = 3;
					StartCoroutine(loadScenarioAction());
					}
				break;
			
			case 3: // hidden on right
				moveToPositionZeroLeft(buttonIntro);
				moveToPositionOneLeft(buttonTrain);
				moveToPositionTwoLeft(buttonBus);
				moveToPositionThreeLeft(buttonCity);
			
				setTitleText("Virginia Bus");
				currentScenario = 3;
				StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
				
				// Readjust Global Numbers
				introPosition = 0;
				trainPosition = 1;
				busPosition = 2;
				cityPosition = 3;
				break;
		}
	}
	
	/// <summary>
	/// The City card only takes slots 2, 3 or 4. It launches from slot 2 only when isBusComplete is
	/// 1, and taps in slot 4 do nothing.
	/// </summary>
	void buttonCityPressed (UIButton sender)
	{
		switch(cityPosition)
		{
			case 2: // CURRENT POSITION
				
				if(isBusComplete == 1)
				{
					GlobalManager.currentScenario = 4;
					StartCoroutine(loadScenarioAction());
				}
				break;
			
			case 3: // hidden on right
				
				moveToPositionZeroLeft(buttonTrain);
				moveToPositionOneLeft(buttonBus);
				moveToPositionTwoLeft(buttonCity);

				setTitleText("Bristol Bombing");
				currentScenario = 4;
				StatsManager.updateScenario(currentScenario, animationTiming, scenarioLocked);
				
				// Readjust Global Numbers
				introPosition = 0;
				trainPosition = 0;
				busPosition = 1;
				cityPosition = 2;
				break;
		}
	}
	
	/// <summary>
	/// Plays the button sound and waits 0.5 s before changing scene. The caller sets
	/// GlobalManager.currentScenario first, which initialiseScenarios reads when this screen starts
	/// again.
	/// </summary>
	IEnumerator loadScenarioAction ()
	{
		audio.PlayOneShot(buttonSound);
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel("03Path");
	}
	
	void initialiseTriageSelect()
	{
		switch(GlobalManager.triageSelected)
			{
				case 0: 
					break;
				case 1: 
					buttonTriageSievePressed(buttonTriageSieve); 
					break;
				case 2: 
					buttonTriageSTARTPressed(buttonTriageSTART);
					break;
				case 3:
					buttonTriageSALTPressed(buttonTriageSALT);
					break;
				
				default:  break;
			}
	}
	/// <summary>
	/// Loads the 01Main scene after a 0.5 s wait.
	/// </summary>
	void buttonBackPressed (UIButton sender)
	{
		StartCoroutine(buttonBackPressedAction());
	}
	
	IEnumerator buttonBackPressedAction ()
	{
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel("01Main");
	}
	
	/// <summary>
	/// Maps a slot index 0 to 4 to its position; any other number falls back to positionFour.
	/// </summary>
	Vector3 getPosition(int positionNumber)
	{
		Vector3 requestedPosition = positionFour;
		switch(positionNumber)
		{
			case 0: requestedPosition = positionZero; break;
			case 1: requestedPosition = positionOne; break;
			case 2: requestedPosition = positionTwo; break;
			case 3: requestedPosition = positionThree; break;
			case 4: requestedPosition = positionFour; break;
		}

		return requestedPosition;
	}
	
	/*
	 * TRIAGE SELECT
	 * 
	 * */
	void buttonTriageSievePressed (UIButton sender)
	{
		// Reset Button Scales
		resetButtonScales();
		
		// Increase His Scale
		sender.scaleTo(0.3f, new Vector3(1.3f, 1.3f, 1), Easing.Sinusoidal.easeInOut);
		
		// 1 = Sieve, 2 = START, 3 = SALT. The value stays in GlobalManager so
		// initialiseTriageSelect can restore it the next time this screen starts.
		GlobalManager.triageSelected = 1;
	}
	
	void buttonTriageSTARTPressed (UIButton sender)
	{
		// Reset Button Scales
		resetButtonScales();
		
		sender.scaleTo(0.3f, new Vector3(1.3f, 1.3f, 1), Easing.Sinusoidal.easeInOut);
		
		GlobalManager.triageSelected = 2;
	}
	void buttonTriageSALTPressed (UIButton sender)
	{
		// Reset Button Scales
		resetButtonScales();
		
		sender.scaleTo(0.3f, new Vector3(1.3f, 1.3f, 1), Easing.Sinusoidal.easeInOut);
		
		GlobalManager.triageSelected = 3;
	}
	
	/// <summary>
	/// All three are tweened back to 1 before the chosen one is tweened to 1.3, so only one button
	/// stays enlarged.
	/// </summary>
	void resetButtonScales()
	{
		buttonTriageSieve.scaleTo(0.3f, new Vector3(1f, 1f, 1), Easing.Sinusoidal.easeInOut);
		buttonTriageSALT.scaleTo(0.3f, new Vector3(1f, 1f, 1), Easing.Sinusoidal.easeInOut);
		buttonTriageSTART.scaleTo(0.3f, new Vector3(1f, 1f, 1), Easing.Sinusoidal.easeInOut);
	}
	
	/// <summary>
	/// Reads the three completion flags, writing 0 for a missing key so each key exists after the
	/// first run. Each flag gates the next card's image and launch. All four used scenarioLocked
	/// entries are then set to 1 whatever the flags hold; index 0 is not set here.
	/// </summary>
	void getStates () {
		// saved status
		// 0 = locked, 1 = unlocked
		if(PlayerPrefs.HasKey("01_02_Complete"))
		{
			isIntroComplete = PlayerPrefs.GetInt("01_02_Complete");
		} else {
			isIntroComplete = 0;
			PlayerPrefs.SetInt("01_02_Complete", 0);
		}

		if(PlayerPrefs.HasKey("02_02_Complete"))
		{
			isTrainComplete = PlayerPrefs.GetInt("02_02_Complete");
		} else {
			isTrainComplete = 0;
			PlayerPrefs.SetInt("02_02_Complete", 0);
		}

		if(PlayerPrefs.HasKey("03_02_Complete"))
		{
			isBusComplete = PlayerPrefs.GetInt("03_02_Complete");
		} else {
			isBusComplete = 0;
			PlayerPrefs.SetInt("03_02_Complete", 0);		
		}
		
		scenarioLocked[1] = 1;
		scenarioLocked[2] = 1;
		scenarioLocked[3] = 1;
		scenarioLocked[4] = 1;
	}
	
	/// <summary>
	/// Shows the background, Yes button and text only when no dialog is showing, so a second call
	/// while it is open keeps the first text.
	/// </summary>
	void createDialog(string dialogText)
	{
		if(dialogActive == false)
		{
			createButtonDialogBG();
			createButtonYes();
			createTextDialog(dialogText);
			
			dialogActive = true;
		}
	}
	/// <summary>
	/// Hides the three dialog parts, and does nothing when no dialog is active.
	/// </summary>
	void destroyDialog()
	{
		if(dialogActive == true)
		{
			buttonDialogBG.hidden = true;
			buttonYes.hidden = true;
			textDialog.hidden = true;
			
			dialogActive = false;
		}
	}
	
	// UPGRADE CONFIRMATION //
	void createButtonYes()
	{
		buttonYes.hidden = false;
	}
	void createTextDialog(string dialogText)
	{
		textDialog.text = dialogText;
		textDialog.hidden = false;
	}
	void createButtonDialogBG()
	{
		buttonDialogBG.hidden = false;
	}
	
	// BUTTON DRIVERS
	void buttonYesPressed (UIButton sender)
	{
		// Pressing Yes closes the dialog.
		destroyDialog();
	}
	
	/// <summary>
	/// Hides all four titles, then shows the one whose text matches exactly. Any other string
	/// leaves none visible, so callers must pass one of the four card titles.
	/// </summary>
	void setTitleText(string strTitleText)
	{
		// Hide All
		textTitleAcademy.hidden = true;
		textTitleAvon.hidden = true;
		textTitleVirginia.hidden = true;
		textTitleBristol.hidden = true;
		
		// Show One
		switch(strTitleText)
		{
			case "The Academy": 		textTitleAcademy.hidden = false; break;
			case "Avon Valley Train": 	textTitleAvon.hidden = false; break;
			case "Virginia Bus": 		textTitleVirginia.hidden = false; break;
			case "Bristol Bombing": 	textTitleBristol.hidden = false; break;
		}
	}
}
