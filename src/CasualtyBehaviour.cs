/*
 * Runs one casualty in a triage training scene. At Start it reads a random tab-separated row from
 * triageSource to get the vital signs, an awareness text and the expected answer for each of three
 * triage methods. While the object tagged Foot is within 40 units, it tints its renderers each
 * frame. A click in that range flies the main camera to camera2's pose, deactivates the casualties
 * and the player by message, and builds a vital-signs panel plus the card panel picked by
 * GlobalManager.triageSelected. Tapping a card opens a confirm dialog; Yes records the choice with
 * DebriefManager and HUDManager, destroys the panels, turns the highlight green and tweens the
 * camera back, after which the casualties are reactivated. Starting the heart or lungs sound stops
 * the other, and a blood press stops both.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CasualtyBehaviour : MonoBehaviour {
	public UIToolkit MCTGUI;
	public AudioClip buttonSound;
	
	//Triage sources
	public TextAsset triageSource;
	
	// Highlighting
	public bool inTriageMode = false;
	public Color baseColor = new Color(1f, 1f, 1f, 1f);
	public Color highlightColor = new Color(1f, 0.18f, 0.18f, 1f);
	
	// Camera movement
	public float fadeTime = 2f;
	public bool inTrainingMode = false;
	private bool gameOver = false;
	
	// Camera and other game objects
	public Camera camera2;
	public bool highlightActive = true;
	private Vector3 mainCameraPosition;
	private Vector3 mainCameraRotation;
	private GameObject character;
	/// <summary>
	/// Every transform in this hierarchy, this one included, that has a renderer, gathered once in
	/// Start. All tinting loops over this list, so renderers added later are never recolored.
	/// </summary>
	private ArrayList highlightTransformArray = new ArrayList();
	
	
	// Casualty paremeters
	private float heartRate;
	private float respirationRate;
	private float refillTime;
	private string avpu = "";
	private string extras = "";
	/// <summary>
	/// Expected answers for Sieve, SALT and START, read from the row. buttonConfirmYesPressed
	/// compares the one for the active method with selectedID.
	/// </summary>
	private int resultSieve;
	private int resultSALT;
	private int resultSTART;
	
	// Vitals UI elements
	private UIButton buttonVitalSignsBG;
	private UIButton buttonBlood;
	private UIButton buttonLungs;
	private UIButton buttonHeart;
	public AudioClip refillCompleteSound;
	/// <summary>
	/// refillFadingOut is true from a blood press until the refill finishes or stopCRT runs, and it
	/// blocks a second press in between. reFillFadingIn keeps a release from starting a second
	/// fade-in until the next press clears it.
	/// </summary>
	private bool refillFadingOut = false;
	private bool reFillFadingIn = false;
	public AudioClip heartbeatUp;
	public AudioClip heartbeatDown;
	private bool heartbeatStarted= false;
	public AudioClip breathIn;
	public AudioClip breathOut;
	private bool respirationStarted = false;
	private UITextInstance textAvpu;
	
	// Triage UI elements
	private int selectedID;
	private UIButton buttonTriageSieveBase;
	private UIButton buttonTriageSieveDead;
	private UIButton buttonTriageSieveDelayed;
	private UIButton buttonTriageSieveImmediate;
	private UIButton buttonTriageSieveUrgent;
	private UIButton buttonTriageSALTBase;
	private UIButton buttonTriageSALTDead;
	private UIButton buttonTriageSALTMinimal;
	private UIButton buttonTriageSALTDelayed;
	private UIButton buttonTriageSALTImmediate;
	private UIButton buttonTriageSALTExpectant;
	private UIButton buttonTriageSTARTBase;
	private UIButton buttonTriageSTARTMinor;
	private UIButton buttonTriageSTARTExpectant;
	private UIButton buttonTriageSTARTImmediate;
	private UIButton buttonTriageSTARTDelayed;
	private UIButton buttonConfirmBG;
	private UIButton buttonConfirmYes;
	private UIButton buttonConfirmNo;
	private UITextInstance textConfirmText;
	private UIText DS18;
	
	/// <summary>
	/// Set while the confirm dialog is shown, so card taps are ignored until Yes or No removes it.
	/// </summary>
	private bool confirmDialogActive = false;
	
	// Alive		
	private bool isAlive = true;
	private bool isVitalSignsActive = true;
		
	
	//Initialization
	void Start () {	
		//Listening for the game over event
		GlobalManager.GameOver += new GlobalManager.GameEvent(GameOver);
		
		//Finding the character
		character = GameObject.FindWithTag("Player");
				
		//Fetching the transform array		
		foreach(Transform tr in GetComponentsInChildren<Transform>()){
			// Transforms without a renderer are left out, so the color loops never touch a missing
			// renderer.
			if(tr.renderer){
				highlightTransformArray.Add(tr);
			}
		}
		
		// Fetching Random Triage Row
		string[] triageRows = triageSource.text.Split (new string[] {"\r\n", "\n"}, StringSplitOptions.None);
		
		// Find a random sequence and assign the UI with that value
		int randomTriageRow = UnityEngine.Random.Range(0, triageRows.Length - 1);
		// Random.Range with ints excludes its upper bound, so the last split row is never chosen;
		// it is empty when the file ends with a line break. For example, 21 rows give an index
		// from 0 to 19.
		string[] triageValues = triageRows[randomTriageRow].Split(new string[]{"\t"}, StringSplitOptions.None);
		
		// Columns used: 6 is awareness, 8 respiration rate, 9 heart rate, 10 refill class, 11 to
		// 13 the expected codes and 14 an extra note. float.Parse and int.Parse throw if a cell is
		// not a number, and a row with fewer than 15 cells throws on indexing.
		heartRate = float.Parse(triageValues[9]);
		respirationRate = float.Parse(triageValues[8]);
		string crtValue = triageValues[10];
		
		//CRT Values were as follows; <2 and >2, so we can set it up for either a quick or slow refill time.
		if(crtValue == "<2"){
			// Only the exact text "<2" gives the quick 1 second refill. Any other cell, including
			// ">2" or a blank, gives 3 seconds, which is how long the blood button takes to fade
			// back in.
			refillTime = 1f;
		} else {
			refillTime = 3f;
		}
		
		//AVPU
		avpu = triageValues[6];
		
		//Extras
		resultSieve = int.Parse(triageValues[11]);
		resultSALT = int.Parse(triageValues[12]);
		resultSTART = int.Parse(triageValues[13]);
		extras = triageValues[14];
		// A cell of "x" means no extra note. Otherwise the note is appended after a comma, so
		// awareness "V" with note "bleeding" displays as "V, bleeding".
		if(extras == "x"){ extras = string.Empty; } else { extras = ", " + extras; }
		avpu += extras;
		
		// Set this triage as dead
		if(resultSieve == 4){
			// Set this initially as dead.
			isAlive = false;
		}
		
		// The font is created once here because every text instance in the panels and the confirm
		// dialog is added to it.
		DS18 = new UIText("DroidSans18", "DroidSans18.png");
	}
	
	// Event listeners
	void OnDestroy(){
		// Remove the event listener.
		GlobalManager.GameOver -= new GlobalManager.GameEvent(GameOver);
	}
	
	/// <summary>
	/// Looks up the object tagged Foot and recolors every listed renderer on each frame. Once
	/// highlightActive is false, the tint stays as DeactivateCasualty left it.
	/// </summary>
	void Update () {
		if(highlightActive){
			if(Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Foot").transform.position) < 40f){
				DoHighlight();
			} else {
				StopHighlight();
			}
		}
	}
	
	/// <summary>
	/// Subscribed to GlobalManager.GameOver in Start. The gameOver flag then blocks DoMoveCamera,
	/// ReturnCamera and CompleteReturn, so no new camera tween starts from this casualty.
	/// </summary>
	public void GameOver(){
		gameOver = true;
		DeactivateCasualty();
	}
	
	//Highlighting
	private void DoHighlight(){
		// Reading renderer.material gives each renderer its own material instance, so only this
		// casualty's meshes change color.
		foreach(Transform gTrans in highlightTransformArray){
            gTrans.renderer.material.color = highlightColor;
        }
	}
	
	private void StopHighlight(){
		foreach(Transform gTrans in highlightTransformArray){
            gTrans.renderer.material.color = baseColor;
		}
	}
	
	// Click Events
	
	// Mouse Click Action
	private void OnMouseDown () {
		// Uses the same 40 unit check as Update, so a casualty can only be picked while it shows
		// as highlighted. inTriageMode stops a second click from restarting the flight.
		if(inTriageMode == false && highlightActive == true){
			if(Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Foot").transform.position) < 40f){
				DoMoveCamera();
				if(inTrainingMode == true){
					GameObject.Find("PlayManager").SendMessage("InTriageMode");
				}
			}
		}
	}
	
	// Both Mouse Click and Touch Events trigger this method
	private void OnTouchDownAction(){
		// Once selected, set this casualty as active.
		// Also, deactivate all other casualties.
		if(inTriageMode == false && highlightActive == true){
			// Mirrors OnMouseDown step for step, so any change to one gate needs the same change
			// here.
			if(Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Foot").transform.position) < 40f){
				DoMoveCamera();
				if(inTrainingMode == true){
					GameObject.Find("PlayManager").SendMessage("InTriageMode");
				}
			}
		}
	}
	
	/// <summary>
	/// Reached by broadcast on every casualty, including the one being triaged, and on game over.
	/// It resets the tint so that no casualty stays red while another is being triaged.
	/// </summary>
	public void DeactivateCasualty(){
		// Deactivates a casualty.
		highlightActive = false;
		foreach(Transform gTrans in highlightTransformArray){
            gTrans.renderer.material.color = baseColor;
		}
	}
	
	/// <summary>
	/// Broadcast by CompleteReturn to all casualties. highlightColor is not reset, so a casualty
	/// marked complete shows green the next time it is highlighted.
	/// </summary>
	public void ActivateCasualty(){
		// Activates a casualty.
		highlightActive = true;
		inTriageMode = false;
	}
	
	
	/// <summary>
	/// Acts only when not already in triage and not after game over. inTriageMode is set before the
	/// broadcast, so this casualty's own DeactivateCasualty call only clears its highlight.
	/// </summary>
	public void DoMoveCamera(){
		character = GameObject.FindWithTag("Player");
		if(inTriageMode == false && gameOver == false){
			inTriageMode = true;
			
			// Deactive all other casualties.
			GameObject allChars = GameObject.Find("Casualties");
			// BroadcastMessage reaches every component under the Casualties object. This casualty
			// is therefore deactivated along with the rest and stops highlighting until the camera
			// returns.
			allChars.BroadcastMessage("DeactivateCasualty");
			
			// Deactive the character
			character.SendMessage("DeactivateCharacter");
			
			// Disable following component of the current camera
			Camera.main.SendMessage("DisableFollow");
			
			// Save the primary camera position.
			mainCameraPosition = Camera.main.transform.position;
			// Position and Euler angles are saved before the tween, so ReturnCamera can fly back
			// to the exact pose the following camera had.
			mainCameraRotation = Camera.main.transform.rotation.eulerAngles;
			
			//Fly the primary camera to position.
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name", "moveCamera", "position", camera2.transform.position, "time", fadeTime));
			// Move and rotate run side by side for fadeTime seconds and end at camera2's pose;
			// camera2 only supplies the target.
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name", "rotateCamera", "rotation", camera2.transform.rotation.eulerAngles, "time", fadeTime));
			
			// In training mode no panels are built here; ActivateTriageMode builds them when it is
			// called.
			if(inTrainingMode == false){
				createVitalSignsPanel();	
				
				// A value of 1 selects Sieve, 2 START and 3 SALT; any other value builds no card
				// panel.
				switch(GlobalManager.triageSelected){
					case 1:
						createTriagePanelSieve();
						break;
					case 2:
						createTriagePanelSTART();
						break;
					case 3:
						createTriagePanelSALT();
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the same panels as the non-training branch of DoMoveCamera, without moving the
	/// camera. Each call creates a new set of buttons, and the destroy methods only reach the set
	/// the fields hold last, so it should run once per triage.
	/// </summary>
	public void ActivateTriageMode(){
		createVitalSignsPanel();
		
		switch(GlobalManager.triageSelected){
			case 1:
				createTriagePanelSieve();
				break;
			case 2:
				createTriagePanelSTART();
				break;
			case 3:
				createTriagePanelSALT();
				break;
		}
	}
	
	
	public void ReturnCamera(){
		if(gameOver == false){
			// The move tween's oncomplete names CompleteReturn on this object. iTween reaches it
			// by message, so the method can stay private, and the rotation needs no callback
			// because it has the same duration.
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name", "moveCamera", "position", mainCameraPosition, "time", fadeTime, "oncomplete", "CompleteReturn", "oncompletetarget", gameObject));
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name", "rotateCamera", "rotation", mainCameraRotation, "time", fadeTime));
		}
	}
	
	/// <summary>
	/// Runs only after the move back finishes, so following resumes from the restored pose. The
	/// broadcast clears inTriageMode on every casualty, this one included, which makes it clickable
	/// again.
	/// </summary>
	private void CompleteReturn(){
		if(gameOver == false){
			// Re-enable camera following.
			Camera.main.SendMessage("EnableFollow");
			
			// Reactivate all other casualties;
			GameObject allChars = GameObject.Find("Casualties");
			allChars.BroadcastMessage("ActivateCasualty");
			
			// Activate Character
			character.SendMessage("ActivateCharacter");
		}
	}
	
	/// <summary>
	/// Changes only the color used for later highlighting. Update applies it the next time this
	/// casualty is active and in range.
	/// </summary>
	public void SetAsComplete(){
		// Set the color.
		highlightColor = new Color(0f, 1f, 0.1176f, 1f);
		
		if(inTrainingMode == true){
			GameObject.Find("PlayManager").SendMessage("TriageComplete");
		}
	}
	
	public void ActivateHighlight(){
		highlightActive = true;
	}
	
	// UI Methods
	private void createVitalSignsPanel(){
		
		// Background Panel
		buttonVitalSignsBG = UIButton.create(MCTGUI, "VitalSignsBG.png", "VitalSignsBG.png", 0, 0, 20);
		// pixelsFromTopLeft takes the top offset, then the left offset. The buttons below share a
		// top offset of 120 and step rightward inside this background.
		buttonVitalSignsBG.pixelsFromTopLeft(100, 20);
		
		// Blood Refill Button
		buttonBlood = UIButton.create(MCTGUI, "blood.png", "blood.png", 0, 0, 19);
		buttonBlood.pixelsFromTopLeft(120, 40);
		// Blood uses down and up events rather than a tap, so the fade-out starts on press and the
		// timed refill starts on release.
		buttonBlood.onTouchDown += buttonBloodPressedDown;
		buttonBlood.onTouchUp += buttonBloodPressedUp;
		// A dead casualty's blood button is only dimmed. Every vital-sign handler also checks
		// isAlive, so presses on blood, heart and lungs do nothing.
		if(!isAlive){
			// If dead, fade the button out.
			buttonBlood.alphaTo(0.1f, 0.5f, Easing.Sinusoidal.easeInOut);
			
		}
		
		
		
		// Heart Button
		buttonHeart = UIButton.create(MCTGUI, "heart.png", "heart.png", 0, 0, 19);
		buttonHeart.onTouchUpInside += buttonHeartPressed;
		buttonHeart.pixelsFromTopLeft(120, 155);
		
		// Lungs Button
		buttonLungs = UIButton.create(MCTGUI, "lungs.png", "lungs.png", 0, 0, 19);
		buttonLungs.pixelsFromTopLeft(120, 280);
		buttonLungs.onTouchUpInside += buttonLungsPressed;
		
		// AVPU Text
		textAvpu = DS18.addTextInstance("Awareness: " + avpu, 0, 0, 1, 18);
		// The awareness line shows avpu with any extra note already appended in Start.
		textAvpu.pixelsFromTopLeft(200, 31);
	}
	
	/// <summary>
	/// Every destroy method calls destroy on the stored fields, so it assumes its create method has
	/// run.
	/// </summary>
	private void destroyVitalSignsPanel(){
		buttonVitalSignsBG.destroy();
		buttonBlood.destroy();
		buttonHeart.destroy();
		buttonLungs.destroy();
		textAvpu.destroy();
	}
	
	private void createTriagePanelSieve(){
		// The Sieve cards sit at the top right, stepping down by 88 pixels: Delayed at 100, Dead
		// at 188, Immediate at 276 and Urgent at 364.
		buttonTriageSieveBase = UIButton.create(MCTGUI, "TriageCardBase.png", "TriageCardBase.png", 0, 0, 20);
		buttonTriageSieveBase.pixelsFromTopRight(100, 163);
		
		buttonTriageSieveDelayed = UIButton.create(MCTGUI, "TriageCardDelayed.png", "TriageCardDelayed.png", 0, 0, 20);
		buttonTriageSieveDelayed.pixelsFromTopRight(100, 20);
		buttonTriageSieveDelayed.onTouchUpInside += buttonTriageSieveDelayedPressed;
		
		buttonTriageSieveDead = UIButton.create(MCTGUI, "TriageCardDead.png", "TriageCardDead.png", 0, 0, 20);
		buttonTriageSieveDead.pixelsFromTopRight(188, 20);
		buttonTriageSieveDead.onTouchUpInside += buttonTriageSieveDeadPressed;
		
		buttonTriageSieveImmediate = UIButton.create(MCTGUI, "TriageCardImmediate.png", "TriageCardImmediate.png", 0, 0, 20);
		buttonTriageSieveImmediate.pixelsFromTopRight(276, 20);
		buttonTriageSieveImmediate.onTouchUpInside += buttonTriageSieveImmediatePressed;
		
		buttonTriageSieveUrgent = UIButton.create(MCTGUI, "TriageCardUrgent.png", "TriageCardUrgent.png", 0, 0, 20);
		buttonTriageSieveUrgent.pixelsFromTopRight(364, 20);
		buttonTriageSieveUrgent.onTouchUpInside += buttonTriageSieveUrgentPressed;
	}
	
	private void destroyTriagePanelSieve(){
		buttonTriageSieveBase.destroy();
		buttonTriageSieveDelayed.destroy();
		buttonTriageSieveDead.destroy();
		buttonTriageSieveImmediate.destroy();
		buttonTriageSieveUrgent.destroy();
	}
	
	private void createTriagePanelSALT(){
		buttonTriageSALTBase = UIButton.create(MCTGUI, "SALTBase.png", "SALTBase.png", 0, 0, 20);
		buttonTriageSALTBase.pixelsFromTopRight(100, 125);
		
		buttonTriageSALTDead = UIButton.create(MCTGUI, "SALTDead.png", "SALTDead.png", 0, 0, 20);
		buttonTriageSALTDead.pixelsFromTopRight(100, 20);
		buttonTriageSALTDead.onTouchUpInside += buttonTriageSALTDeadPressed;
		
		buttonTriageSALTMinimal = UIButton.create(MCTGUI, "SALTMinimal.png", "SALTMinimal.png", 0, 0, 20);
		buttonTriageSALTMinimal.pixelsFromTopRight(232, 20);
		buttonTriageSALTMinimal.onTouchUpInside += buttonTriageSALTMinimalPressed;
		
		buttonTriageSALTDelayed = UIButton.create(MCTGUI, "SALTDelayed.png", "SALTDelayed.png", 0, 0, 20);
		buttonTriageSALTDelayed.pixelsFromTopRight(317, 20);
		buttonTriageSALTDelayed.onTouchUpInside += buttonTriageSALTDelayedPressed;
		
		buttonTriageSALTImmediate = UIButton.create(MCTGUI, "SALTImmediate.png", "SALTImmediate.png", 0, 0, 20);
		buttonTriageSALTImmediate.pixelsFromTopRight(399, 20);
		buttonTriageSALTImmediate.onTouchUpInside += buttonTriageSALTImmediatePressed;
		
		buttonTriageSALTExpectant = UIButton.create(MCTGUI, "SALTExpectant.png", "SALTExpectant.png", 0, 0, 20);
		buttonTriageSALTExpectant.pixelsFromTopRight(475, 20);
		buttonTriageSALTExpectant.onTouchUpInside += buttonTriageSALTExpectantPressed;
	}
	
	private void destroyTriagePanelSALT(){
		buttonTriageSALTBase.destroy();
		buttonTriageSALTDead.destroy();
		buttonTriageSALTMinimal.destroy();
		buttonTriageSALTDelayed.destroy();
		buttonTriageSALTImmediate.destroy();
		buttonTriageSALTExpectant.destroy();		
	}
	
	private void createTriagePanelSTART(){
		buttonTriageSTARTBase = UIButton.create(MCTGUI, "STARTBase.png", "STARTBase.png", 0, 0, 20);
		buttonTriageSTARTBase.pixelsFromTopRight(100, 141);
		
		buttonTriageSTARTMinor = UIButton.create(MCTGUI, "STARTMinor.png", "STARTMinor.png", 0, 0, 20);
		buttonTriageSTARTMinor.pixelsFromTopRight(100, 20);
		buttonTriageSTARTMinor.onTouchUpInside += buttonTriageSTARTMinorPressed;
		
		buttonTriageSTARTExpectant = UIButton.create(MCTGUI, "STARTExpectant.png", "STARTExpectant.png", 0, 0, 20);
		buttonTriageSTARTExpectant.pixelsFromTopRight(167, 20);
		buttonTriageSTARTExpectant.onTouchUpInside += buttonTriageSTARTExpectantPressed;
		
		buttonTriageSTARTImmediate = UIButton.create(MCTGUI, "STARTImmediate.png", "STARTImmediate.png", 0, 0, 20);
		buttonTriageSTARTImmediate.pixelsFromTopRight(282, 20);
		buttonTriageSTARTImmediate.onTouchUpInside += buttonTriageSTARTImmediatePressed;
		
		buttonTriageSTARTDelayed = UIButton.create(MCTGUI, "STARTDelayed.png", "STARTDelayed.png", 0, 0, 20);
		buttonTriageSTARTDelayed.pixelsFromTopRight(416, 20);
		buttonTriageSTARTDelayed.onTouchUpInside += buttonTriageSTARTDelayedPressed;
	}
	
	private void destroyTriagePanelSTART(){
		buttonTriageSTARTBase.destroy();
		buttonTriageSTARTMinor.destroy();
		buttonTriageSTARTExpectant.destroy();
		buttonTriageSTARTImmediate.destroy();
		buttonTriageSTARTDelayed.destroy();
	}
	
	private void createConfirmDialog(string selectedText){
		buttonConfirmBG = UIButton.create(MCTGUI, "ConfirmationBG.png", "ConfirmationBG.png", 0, 0, 20);
		buttonConfirmBG.pixelsFromTopLeft(280, 122);
		
		buttonConfirmYes = UIButton.create(MCTGUI, "Yes.png", "Yes.png", 0, 0, 19);
		buttonConfirmYes.pixelsFromTopLeft(345, 265);
		buttonConfirmYes.onTouchUpInside += buttonConfirmYesPressed;
		buttonConfirmYes.touchDownSound = buttonSound;
		
		buttonConfirmNo = UIButton.create(MCTGUI, "No.png", "No.png", 0, 0, 19);
		buttonConfirmNo.pixelsFromTopLeft(345, 325);
		buttonConfirmNo.onTouchUpInside += buttonConfirmNoPressed;
		buttonConfirmNo.touchDownSound = buttonSound;
		
		// The label includes the tapped card's text, for example "You selected" followed by a line
		// with "Priority 2 : Urgent".
		textConfirmText = DS18.addTextInstance("You selected\n" + selectedText, 0, 0, 1, 18);
		textConfirmText.pixelsFromTopLeft(290, 135);
		confirmDialogActive = true;
		// Stop any audio
		StopBreathing();
		// Opening the dialog halts the heartbeat, breathing and any refill, so no vital sign keeps
		// animating while the choice is confirmed.
		StopHeartBeat();
		stopCRT();
	}
	
	private void destroyConfirmDialog(){
		buttonConfirmBG.destroy();
		buttonConfirmYes.destroy();
		buttonConfirmNo.destroy();
		textConfirmText.destroy();
		confirmDialogActive = false;
	}
	
	// Confirm Panel
	private void buttonConfirmYesPressed(UIButton sender){
		// Set Triage Code
		int triageCode = 0;
		// Picks the expected code for the active method; the card numbering for each method is set
		// by the card handlers below.
		switch(GlobalManager.triageSelected){
			case 1:
				triageCode = resultSieve;
				break;
			case 2:
				triageCode = resultSTART;
				break;
			case 3:
				triageCode = resultSALT;
				break;
		}
		
		// Add to debrief manager
		DebriefManager.setCasualtyStats(name, heartRate, respirationRate, refillTime, avpu, triageCode, selectedID);
		
		//Check if this was a correct triage
		int correctTriage = 0;
		// For example, a Sieve row with expected code 2 and the Urgent card (selectedID 2) gives
		// correctTriage 1; any mismatch gives 0.
		if(selectedID == triageCode){
			correctTriage = 1;
		}
		
		// Destory the panel
		destroyConfirmDialog();
		// The dialog and panels are destroyed before the camera returns, so no card can be tapped
		// during the flight back.
		destroyVitalSignsPanel();
		
		// Destory the appropriate method triage panel
		switch(GlobalManager.triageSelected){
			case 1:
				destroyTriagePanelSieve();
				break;
			case 2:
				destroyTriagePanelSTART();
				break;
			case 3:
				destroyTriagePanelSALT();
				break;
		}
		
		// Trigger the triage complete code
		SetAsComplete();
		
		// Send the camera back
		ReturnCamera();
		
		// Increment the counter on screen.
		HUDManager.incrementHUDCount(transform.name, correctTriage);
	}
	/// <summary>
	/// No only closes the dialog. The card panels stay, and the next tap overwrites selectedID.
	/// </summary>
	private void buttonConfirmNoPressed(UIButton sender){
		destroyConfirmDialog();
	}
	
	// Sieve Panel
	private void buttonTriageSieveDelayedPressed(UIButton sender){
		// Each card handler ignores taps while the dialog is open, so selectedID cannot change
		// under an open dialog.
		if(!confirmDialogActive){
			string selectedText = "Priority 3 : Delayed";
			selectedID = 3;
			createConfirmDialog(selectedText);
		}
	}
	
	
	private void buttonTriageSieveDeadPressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Dead";
			selectedID = 4;		// This is uncertain since we no longer have Dead as an option for this particular method. 
								// We figured it was safest to let players attempt to triage a fatality.
			createConfirmDialog(selectedText);
		}
	}
	
	/// <summary>
	/// Sieve numbering is Immediate 1, Urgent 2, Delayed 3 and Dead 4. Code 4 in the row also marks
	/// the casualty as dead in Start.
	/// </summary>
	private void buttonTriageSieveImmediatePressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Priority 1 : Immediate";
			selectedID = 1;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSieveUrgentPressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Priority 2 : Urgent";
			selectedID = 2;
			createConfirmDialog(selectedText);
		}
	}
	
	// SALT Panel
	private void buttonTriageSALTDeadPressed(UIButton sender){
		// SALT numbering is Immediate 1, Delayed 2, Minimal 3, Expectant 4 and Dead 5.
		if(!confirmDialogActive){
			string selectedText = "Dead";
			selectedID = 5;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSALTMinimalPressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Minimal";
			selectedID = 3;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSALTDelayedPressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Delayed";
			selectedID = 2;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSALTImmediatePressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Immediate";
			selectedID = 1;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSALTExpectantPressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Expectant";
			selectedID = 4;
			createConfirmDialog(selectedText);
		}
	}
	
	// START Panel
	
	private void buttonTriageSTARTMinorPressed(UIButton sender){
		// START numbering is Immediate 1, Delayed 2, Minor 3 and Expectant 4, with no Dead card.
		if(!confirmDialogActive){
			string selectedText = "Minor";
			selectedID = 3;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSTARTExpectantPressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Expectant";
			selectedID = 4;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSTARTImmediatePressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Immediate";
			selectedID = 1;
			createConfirmDialog(selectedText);
		}
	}
	
	private void buttonTriageSTARTDelayedPressed(UIButton sender){
		if(!confirmDialogActive){
			string selectedText = "Delayed";
			selectedID = 2;
			createConfirmDialog(selectedText);
		}
	}

	private void buttonBloodPressedDown(UIButton sender){
		// Ignored while a previous press is still unfinished. The heartbeat and breathing are
		// stopped first, so only the refill is active.
		if(isVitalSignsActive == true && isAlive == true && refillFadingOut == false){
			
			// Stop breathing and start blood refill
			StopBreathing();
			StopHeartBeat();
			
			// Animate the refill.
			refillFadingOut = true;
			reFillFadingIn = false;
			// alphaTo takes the duration and then the target, so this dims the button to 0.05
			// alpha over half a second.
			sender.alphaTo(0.5f, 0.05f, Easing.Sinusoidal.easeIn);
		}
	}
	
	private void buttonBloodPressedUp(UIButton sender){
		// Started by string name so that stopCRT can stop it with StopCoroutine using the same
		// name.
		if(isVitalSignsActive == true && isAlive == true){
			// Run a co-routine that fades in the blood over the refill time, but can be interrupted.
			StartCoroutine("buttonBloodPressedUpAction", sender);
		}
	}
	
	IEnumerator buttonBloodPressedUpAction(UIButton sender){
		// Only the first release after a press runs the fade; later releases find reFillFadingIn
		// true and end at once.
		if(reFillFadingIn == false){
			reFillFadingIn = true;
			
			// If here, fade in afterwards.
			sender.alphaTo(refillTime, 1f, Easing.Sinusoidal.easeIn);
			// For example, a refillTime of 3 fades the button back to full alpha over 3 seconds,
			// and the chime plays once those 3 seconds end.
			yield return new WaitForSeconds(refillTime);
			
			// Sound
			audio.pitch = 1;
			// Pitch is reset because the breathing animation changes the pitch of the same
			// AudioSource.
			audio.PlayOneShot(refillCompleteSound, 1f);
			
			// Clearing this lets the next press start another refill.
			refillFadingOut = false;
		}
	}
	
	private void stopCRT(){
		// Skipped for dead casualties, whose blood button keeps its dimmed look.
		if(isAlive){
			// Stop casualty refill
			StopCoroutine("buttonBloodPressedUpAction");
			// After the coroutine stops, the button is set back to full alpha within 0.01 seconds.
			buttonBlood.alphaTo(0.01f, 1f, Easing.Sinusoidal.easeInOut);
			refillFadingOut = false;
		}
	}
	
	private void buttonLungsPressed(UIButton sender){
		
		if(isVitalSignsActive == true && isAlive == true){
			// Each press toggles. Starting breathing first stops the heartbeat and any playing
			// clip, so the two sounds never overlap.
			if(respirationStarted == true){
				
				// Stop the respiration if started
				respirationStarted = false;
				StopBreathing();
				
			} else {
				
				// Start the Respiration
				respirationStarted = true;
				StopHeartBeat();
				audio.Stop();
				StartBreathing();
			}
		}
	}
		
	private void StartBreathing(){
		// 60 is an int but respirationRate is a float, so this is float division. For example, 12
		// breaths per minute gives a breath every 5 seconds.
		float respirationInterval = 60 / respirationRate;
		// The first breath comes after 0.1 seconds, and each repeat starts a new DoBreathingAction
		// coroutine.
		InvokeRepeating("DoBreathing", 0.1f, respirationInterval);
	}
	
	private void StopBreathing(){
		// respirationStarted is cleared only when breathing was repeating.
		if(IsInvoking("DoBreathing")){
			CancelInvoke("DoBreathing");
			respirationStarted = false;
		}
	}
	
	private void DoBreathing(){
		StartCoroutine(DoBreathingAction(buttonLungs));
	}
	
	private IEnumerator DoBreathingAction(UIButton sender){
		// Each breath is split into thirds: an inhale scale-up, an exhale scale-down and a pause,
		// which together fill one interval. At 12 per minute each third is 5 / 3, about 1.67
		// seconds, and pitch becomes 1 / 1.67, about 0.6, so slower breathing plays slower clips.
		float respirationInterval = 60 / respirationRate;
		
		// Break down our interval farther as we want a gap between each breath.
		respirationInterval /= 3f;
		
		// Set the audio playback speed.
		audio.pitch = 1f / respirationInterval;
		
		// The button swells to 1.2 times its size, and the inhale clip plays when the swell
		// finishes.
		UIAnimation respirationAnimation = sender.scaleTo(respirationInterval, new Vector3(1.2f, 1.2f, 1f), Easing.Sinusoidal.easeIn);
		
		respirationAnimation.onComplete = () => {
			audio.PlayOneShot(breathIn, 1);
		};
		
		// chain() lets the coroutine wait for the tween to finish before the exhale starts.
		yield return respirationAnimation.chain();
		
		// Return to normal state
		respirationAnimation = sender.scaleTo(respirationInterval, new Vector3(1f, 1f, 1f), Easing.Sinusoidal.easeOut);
		
		respirationAnimation.onComplete = () => {
			audio.PlayOneShot(breathOut, 1);
		};
			
		yield return respirationAnimation.chain();
		
		yield return new WaitForSeconds(respirationInterval);
	}
	
	private void buttonHeartPressed(UIButton sender){
		
		// Toggles like the lungs button: starting the heartbeat stops breathing and any playing
		// clip.
		if(isVitalSignsActive == true && isAlive == true){
			if(heartbeatStarted == true){
				
				// Stop the heart beating if active
				heartbeatStarted = false;
				StopHeartBeat();
				
			} else {
				
				// Start the Heartbeat
				heartbeatStarted = true;
				StopBreathing();
				audio.Stop();
				StartHeartBeat();
			}
		}
	}
	
	/// <summary>
	/// For example, a heartRate of 75 gives a beat every 60 / 75 = 0.8 seconds, with the first beat
	/// after 0.1 seconds.
	/// </summary>
	private void StartHeartBeat(){
		float heartbeatRateInterval = 60 / heartRate; //https://www.boundless.com/physiology/textbook/cardiovascular-physiology-14/cardiac-cycle-76/introduction-to-the-cardiac-cycle-297-11636/
		InvokeRepeating("DoHeartBeat", 0.1f, heartbeatRateInterval);
	}
	
	private void StopHeartBeat(){
		if(IsInvoking("DoHeartBeat")){
			CancelInvoke("DoHeartBeat");
		}
		// Unlike StopBreathing, this clears the started flag even when nothing was repeating.
		heartbeatStarted = false;
	}
	
	private void DoHeartBeat(){
		// Animates buttonHeart, the heart button of the current vital-signs panel.
		StartCoroutine(DoHeartBeatAction(buttonHeart));
	}
	
	private IEnumerator DoHeartBeatAction(UIButton sender){
		
		// Each beat is split into thirds. At 75 per minute, 0.8 seconds gives about 0.27 seconds
		// to swell, 0.27 to shrink and 0.27 to pause, so one beat ends as the next is invoked.
		float heartbeatRateInterval = 60 / heartRate; //https://www.boundless.com/physiology/textbook/cardiovascular-physiology-14/cardiac-cycle-76/introduction-to-the-cardiac-cycle-297-11636/
		
		// Break down our interval farther as we want a gap between each heartbeat.
		heartbeatRateInterval /= 3f;
		
		// Set the audio playback speed.
		audio.pitch = 1f;
		
		// Pitch stays at 1 for heartbeat clips. The up clip plays when the swell finishes and the
		// down clip when the button is back at normal size.
		UIAnimation heartbeatAnimation = buttonHeart.scaleTo(heartbeatRateInterval, new Vector3(1.2f, 1.2f, 1f), Easing.Sinusoidal.easeIn);
		heartbeatAnimation.onComplete = () => {
			audio.PlayOneShot(heartbeatUp, 1f);
		};
		yield return heartbeatAnimation.chain();
		
		// Return to normal state
		heartbeatAnimation = buttonHeart.scaleTo(heartbeatRateInterval, new Vector3(1f, 1f, 1f), Easing.Sinusoidal.easeOut);
		heartbeatAnimation.onComplete = () => {
			audio.PlayOneShot(heartbeatDown, 1f);
		};
			
		yield return heartbeatAnimation.chain();
		
		yield return new WaitForSeconds(heartbeatRateInterval);
	}
}
