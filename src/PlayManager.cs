/*
 * Runs a tutorial as a step machine over tutorialStep, where each step shows its dialog text and
 * the Yes button hands control to the player. Start spawns the selected character, snaps the main
 * camera to the overview camera and tweens it back to its saved pose over 8 seconds. Only when
 * that tween finishes does CompleteReturn add the first Yes button. Scene callbacks such as
 * LookComplete and MoveComplete start a per-step timer, and Update then advances to the next text.
 * A 15-second fallback timer shows the current text again if the player does nothing.
 * GlobalManager.GameOver sends the camera back to the overview and removes the Back button.
 */
using UnityEngine;
using System.Collections;

public class PlayManager : MonoBehaviour
{    
  public UIToolkit MCTGUI;
  public AudioClip buttonSound;
  public Camera overviewPosition;
  public GameObject paulaPrefab;
  public GameObject justinPrefab;
  public float fadeTime = 2.0f;
  
  /// <summary>
  /// Spawn pose applied to whichever character prefab Start instantiates.
  /// </summary>
  private Vector3 startPosition = new Vector3(-340.89f, 39.3083f, 114.2986f);
  private Vector3 startRotation = new Vector3(0.0f, 248.4368f, 0.0f);
  
  private Vector3 mainCameraPosition;
  private Vector3 mainCameraRotation;
  
  private bool introFinished;
  
  private float startTime;
  private string textTime;
  
  private UIButton buttonBack;
  	    
  private UIButton buttonBlood;
  private UIButton buttonLungs;
  private UIButton buttonHeart;
  
  private UIText DS24, DS10;
  private UITextInstance textBlood;
  private UITextInstance textLungs;
  private UITextInstance textHeart;
  private UITextInstance textGoogleCredits;
  
  private GameObject character;
  /// <summary>
  /// Sent to the character when steps 1 and 2 are shown, so each of those steps starts from the
  /// same pose.
  /// </summary>
  public Vector3 resetRotation;
  public Vector3 resetPosition;
  
  private UIButton buttonDialogBG;
  private UIButton buttonYes;

  private UITextInstance textDialog;
  	
  /// <summary>
  /// Keeps createDialog and destroyDialog in pairs: a second create is ignored until the dialog is
  /// destroyed.
  /// </summary>
  private bool			dialogActive;
  
  /// <summary>
  /// Both arrays are indexed by tutorialStep: tutorialText[i] is the dialog text for step i, and
  /// tutorialTime[i] is the number of seconds Update waits, once the step timer starts, before
  /// moving to step i + 1.
  /// </summary>
  private string[]	tutorialText;
  private float[]	tutorialTime;
  
  private int	tutorialStep;
  
  private float	timing;
  private float	timerStart;
  private bool	tutorialTimerStarted;
  
  /// <summary>
  /// Fallback timer started by Yes on steps 0, 1 and 3. After defaultTimeLimit seconds it shows the
  /// same step again and does not advance.
  /// </summary>
  private bool	defaultTimerStarted;
  private float	defaultTimeLimit = 15;
  private float	defaultTiming;
  private float	defaultStart;
  
  /// <summary>
  /// One flag per scene callback, so each callback can act only once.
  /// </summary>
  private bool lookComplete,moveComplete,inTriageModeComplete,triageComplete;

  public string GoogleCredits;
   
  GameObject Train_01b;
  
  void Awake()
  {
  		// Tutorial setup
  		tutorialText	= new string[7];
  		tutorialTime		= new float[7];
  		
  		tutorialText[0]	= "Welcome to the Academy.\n\nI will guide you through the basics\nof using the training simulator.\n\nLOOKING AROUND\nClick and drag the mouse across the screen\nto look around.\n\nClick the green check mark to try it yourself.";
  		tutorialTime[0]		= 5f;
  		
  		tutorialText[1]	= "MOVEMENT\n\nTo move around, double click\nanywhere on the ground.\n\nClick the green check mark to try it yourself.";
  		tutorialTime[1]		= 10f;
  		
  		tutorialText[2]	= "DISPLAY\n\nThis displays your timer\nand the number of casualties triaged.\n\n\n\n\n\nClick the green check mark to continue.";
  		tutorialTime[2]		= 2f;
  		
  		tutorialText[3]	= "TRIAGE\n\nYou need to be close to the\ncasualty in order to triage them.\n\nThey will become highlighted\nwhen you are close enough.\n\nApproach the male casualty and click on him\nto enter the Triage Mode.\n\nClick the green check mark to proceed.\n";
  		tutorialTime[3]		= 5f;
  		
  		tutorialText[4]	= "VITAL SIGNS\n\n\n\n\n\n\n\n\n\nClick the green check mark to triage the patient.\n";
  		tutorialTime[4]		= 25f;
  		
  		tutorialText[5]	= string.Empty;
  		// With blank text and a one-billion-second wait, Update does not in practice advance past
  		// step 5.
  		tutorialTime[5]		= 1000000000f;
  }
 
  void Start()
  {
   		DebriefManager.setPartNum("01");
   		// Unsubscribed in OnDestroy, so that the static event does not keep calling this object
   		// after the scene unloads.
   		GlobalManager.GameOver += GameOver; 		
   
   		// A value of 1 selects one prefab; any other value, including 0, selects the other.
   		if(GlobalManager.characterSelected == 1){
   			GameObject tmpPaula = (GameObject)Instantiate(paulaPrefab);
    		tmpPaula.transform.position = startPosition;
    		tmpPaula.transform.eulerAngles = startRotation;
   		}else{
   			GameObject tmpJustin = (GameObject)Instantiate(justinPrefab);
    		tmpJustin.transform.position = startPosition;
    		tmpJustin.transform.eulerAngles = startRotation;
   		}
   		
   		// The character is found by the Player tag instead of being kept from Instantiate, so all
   		// later messages go to whichever object carries that tag.
   		character = GameObject.FindWithTag("Player");
   		
   		character.SendMessage("DeactivateCharacter");
   		character.SendMessage("ActivateTutorial");
   		
   		Camera.main.SendMessage("DisableFollow");
   	 
   		// The camera's scene pose is saved before it snaps to the overview camera; the two tweens
   		// below then return it to that pose.
   		mainCameraPosition = Camera.main.transform.position;
   		mainCameraRotation = Camera.main.transform.rotation.eulerAngles;
    
    	Camera.main.transform.position = overviewPosition.transform.position;
    	Camera.main.transform.rotation = overviewPosition.transform.rotation;
    	
    	// Only the move tween has an oncomplete, so CompleteReturn runs on this object once, after
    	// the 8 seconds that both tweens share.
    	iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name", "moveCamera", "position", mainCameraPosition, "time", 8f,
                                       	"oncomplete", "CompleteReturn", "oncompletetarget", gameObject));
   
   		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name", "rotateCamera", "rotation", mainCameraRotation, "time",  8f));

    	// Create all the GUI buttons.
   		DS24 = new UIText("DroidSans24", "DroidSans24.png");
   		DS10 = new UIText("DroidSans10", "DroidSans10.png");
   		
   		
   		buttonBack = UIButton.create(this.MCTGUI, "Back_Red.png", "Back_Red.png", 0, 0, 20);
  		buttonBack.pixelsFromTopLeft (20,20);
  		buttonBack.onTouchUpInside += buttonBackPressed; 
  		buttonBack.touchDownSound = buttonSound;
  		
  		buttonBlood = UIButton.create(this.MCTGUI, "blood.png", "blood.png", 0, 0, 19);
  		buttonBlood.hidden = true;
  		buttonLungs = UIButton.create(this.MCTGUI, "lungs.png", "lungs.png", 0, 0, 19);
  		buttonLungs.hidden = true;
  		buttonHeart = UIButton.create(this.MCTGUI, "heart.png", "heart.png", 0, 0, 19);
  		buttonHeart.hidden = true;
        
        // Step 0's text appears at once, but with no Yes button, because introFinished is still
        // false until CompleteReturn runs.
        ShowTutorialText();
        
        Train_01b = GameObject.Find("Train_01b");
        
        SoundTrack.startSoundTrack();
        
        // Display Google Credits.
        displayGoogleCredits();
    }
    
    void OnDestroy (){
    	GlobalManager.GameOver -= GameOver; 
    }
    
    private void displayGoogleCredits(){
    	textGoogleCredits = DS10.addTextInstance(GoogleCredits, 0f, 0f, 1.0f, 18);
    	textGoogleCredits.pixelsFromBottomRight(5,5);
    }
    
     void Update()
    {    
    	// On expiry, both timers are cleared and the current step is shown again. For example, if
    	// the player does nothing for 15 seconds after pressing Yes on step 0, the step 0 text
    	// returns and Yes must be pressed again.
    	if(defaultTimerStarted)
    	{
    		defaultTiming = Time.time - defaultStart;
    		if(defaultTiming >= defaultTimeLimit)
    		{
    			defaultTimerStarted = false;
    			tutorialTimerStarted = false;
    			ShowTutorialText();
    		}
    	} 
    
    	if(tutorialTimerStarted)
    	{
    		timing = Time.time - timerStart;
    		// For example, once LookComplete starts the timer on step 0, after tutorialTime[0] = 5
    		// seconds the step becomes 1 and the movement text is shown.
    		if(timing >= tutorialTime[tutorialStep])
    		{
    			tutorialTimerStarted = false;
    			defaultTimerStarted = false;
    			
                tutorialStep++;
    			ShowTutorialText();
    		}
    	} 
    }
    
    
    void buttonBackPressed(UIButton sender)
    {   	
    	StartCoroutine(quit());
    }

    /// <summary>
    /// The soundtrack stops at once, and the LoadPath scene follows two seconds later.
    /// </summary>
    IEnumerator quit()
    {
    	SoundTrack.stopSoundTrack();
        yield return new WaitForSeconds(2);
        Application.LoadLevel("LoadPath");
    }
    
    /// <summary>
    /// Creates new caption instances on each call; hideVitalSignsTutorial destroys them, and the
    /// two run in order on steps 4 and 4's Yes.
    /// </summary>
    private void showVitalSignsTutorial()
    {
  		buttonBlood.pixelsFromTopLeft(160, 200);
  		buttonBlood.hidden = false;
    	textBlood = DS24.addTextInstance("Capillary Refill: Click and hold,\nthen release to count the refill rate", 0f, 0f, 1.0f, 18);
  		textBlood.pixelsFromTopLeft(170, 270);
    	
  		buttonHeart.pixelsFromTopLeft(240, 200);
  		buttonHeart.hidden = false;
    	textHeart = DS24.addTextInstance("Heart rate: Click to start / stop", 0f, 0f, 1.0f, 18);
  		textHeart.pixelsFromTopLeft(255, 270);
  		
  		buttonLungs.pixelsFromTopLeft(310, 200);
  		buttonLungs.hidden = false;
    	textLungs = DS24.addTextInstance("Respiration rate: Click to start / stop", 0f, 0f, 1.0f, 18);
  		textLungs.pixelsFromTopLeft(315, 270);
    }
    
    private void hideVitalSignsTutorial()
    {
    	buttonBlood.hidden = true;
    	buttonHeart.hidden = true;
    	buttonLungs.hidden = true;
    	
    	textBlood.destroy();
    	textHeart.destroy();
    	textLungs.destroy();
    }
    
    // called when casualties dead
    public void GameOver() {
        moveCameraGameEnd();
        buttonBack.destroy();
    }
    
    private void moveCameraGameEnd(){
  		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name", "moveCamera", "position", overviewPosition.transform.position, "time", fadeTime)); 
     	iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name", "rotateCamera", "rotation", overviewPosition.transform.rotation.eulerAngles, "time",  fadeTime));
    }
    
    /// <summary>
    /// Called by iTween when the intro camera move ends. It turns camera follow back on, and
    /// setting introFinished makes every later dialog include its own Yes button.
    /// </summary>
    private void CompleteReturn(){
     	Camera.main.SendMessage("EnableFollow");
     	
        introFinished = true;
     
     	createButtonYes();
    }
    
    private void createDialog(string dialogText)
    {
    	if(!dialogActive)
    	{
    		createButtonDialogBG();
    	
    		if(introFinished){
    	 		createButtonYes();
    		}
    	
    		createTextDialog(dialogText);
    	
    		dialogActive = true;
    	}
    }
    
    private void destroyDialog()
    {
    	if(dialogActive)
    	{
    		// destroyDialog is reached only from buttonYesPressed, so a Yes button exists here.
    		buttonDialogBG.destroy();
    		buttonYes.destroy();
    		textDialog.destroy();
    		
    		dialogActive = false;
    	}
    }
    
    private void createButtonYes()
    {
    	buttonYes = UIButton.create(this.MCTGUI, "Yes.png", "Yes.png", 0, 0, 19);
    	buttonYes.pixelsFromTopLeft(420, 760);
    	buttonYes.onTouchUpInside += buttonYesPressed;
    	buttonYes.touchDownSound = buttonSound;
    }
    
    private void createTextDialog(string dialogText)
    {
    	textDialog = DS24.addTextInstance(dialogText, 0f, 0f, 1.0f, 19);
   		textDialog.pixelsFromTop(120);
    }
    
    private void createButtonDialogBG()
    {
    	buttonDialogBG = UIButton.create(this.MCTGUI, "DialogBG.png", "DialogBG.png", 0, 0, 20);
    	buttonDialogBG.pixelsFromTop(100);
    }
    
    private void resetCharacterRotation()
    {
    	character.SendMessage("ResetCharacterRotation", resetRotation);
    }
    
    private void resetCharacterPosition()
    {
    	character.SendMessage("ResetCharacterPosition", resetPosition);
    }
    
    /// <summary>
    /// Runs the setup for the current step (step 3 has none), freezes the character, then opens the
    /// step's dialog. Step 2 creates the tutorial HUD that the Yes press for step 2 then moves.
    /// </summary>
    private void ShowTutorialText()
    {
    	switch(tutorialStep)
    	{
    	case 0:
    		break;
    	case 1:
    		resetCharacterRotation();
    	    break;
    	case 2:
    	    resetCharacterRotation();
            resetCharacterPosition();
            
    	    HUDManager.createHUDTutorial(0, 1);
    	    break;
    	case 4:
      	    showVitalSignsTutorial();
    	    break;
    	};
    
        character.SendMessage("DeactivateCharacter");
    
        createDialog(tutorialText[tutorialStep]);
    }
    
    void buttonYesPressed(UIButton sender)
    {
    	destroyDialog();
    	// Yes on steps 0, 1 and 3 gives the player control (look only on step 0) and starts the
    	// fallback timer. Step 2 starts the fixed 2-second step timer instead. Step 4 stops both
    	// timers, hides the vital-sign icons and puts the highlighted casualty into triage mode.
    	switch(tutorialStep)
    	{
    	case 0:
    	    character.SendMessage("ActivateLook");
    	    defaultTimerStarted = true;
    	    defaultStart = Time.time;
    		break;
    	case 1:
    	    character.SendMessage("ActivateCharacter");
    	    defaultTimerStarted = true;
    	    defaultStart = Time.time;
            break;
    	case 2:
    	    tutorialTimerStarted = true;
    	    timerStart = Time.time;
    	    HUDManager.moveHUDTutorial();
            break;
    	case 3:
    	    character.SendMessage("ActivateCharacter");
    	    Train_01b.SendMessage("ActivateHighlight");
    	    defaultTimerStarted = true;
    	    defaultStart = Time.time;
            break;
    	case 4:
    	    tutorialTimerStarted = false;
    	  	defaultTimerStarted = false;
    	    hideVitalSignsTutorial();
    	    Train_01b.SendMessage("ActivateTriageMode");
    		break;
    	};
    }
    
    
    public void LookComplete()
    {
    	// Ignored while a step timer is already running, so a look reported during a later step's
    	// countdown does not restart it.
    	if(!lookComplete && !tutorialTimerStarted)
    	{
    		tutorialTimerStarted = true;
    		defaultTimerStarted = false;
    		timerStart = Time.time;
    		lookComplete = true;
    	}
    }
    
    public void MoveComplete()
    {
    	// Same rule as LookComplete: the first move ends the fallback timer and starts the step
    	// timer, and after 10 seconds step 2 is shown.
    	if(!moveComplete && !tutorialTimerStarted)
    	{
    		tutorialTimerStarted = true;
    		defaultTimerStarted = false;
    		timerStart = Time.time;
    		moveComplete = true;
    	}
    }
    
    public void InTriageMode()
    {
        // Entering triage mode advances directly from step 3 to step 4, once only, and stops the
        // fallback timer as LookComplete and MoveComplete do.
        if(!inTriageModeComplete)
    	{
    		// Step 3 has no step timer, so tutorialStep is raised directly here to 4 and the
    		// vital-signs text is shown at once.
    		inTriageModeComplete = true;
    		defaultTimerStarted = false;
    		tutorialStep++;
    		ShowTutorialText();
    	}
    }
    
    public void TriageComplete()
    {
      // Records only the first call; later calls change nothing.
      if(!triageComplete)
    	{
    		triageComplete = true;
    	}
    }
}
