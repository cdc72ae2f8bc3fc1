/*
 * Builds a playable scene. It spawns one of two character prefabs at a fixed pose and holds the
 * character and camera-follow inactive. It then snaps the main camera to the overview camera's
 * pose and tweens it back over 8 seconds. When that tween ends, iTween calls CompleteReturn on
 * this object, which hands control to the player, the casualties and the HUD. The GameOver event
 * is subscribed in Start and removed in OnDestroy. When it fires, the camera tweens back to the
 * overview and the back button is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Manager_02_02 : MonoBehaviour
{
	//Text UI Assets
	public UIToolkit MCTGUI;
	public AudioClip buttonSound;
	
	//Camera Move Assets
	public Camera overviewPosition;
	private Vector3 mainCameraPosition;
	private Vector3 mainCameraRotation;
	public float fadeTime = 2.0f;
	
	//Character and Casualty GameObjects
	public GameObject paulaPrefab;
	public GameObject justinPrefab;
	private bool introFinished;
	private GameObject character;
	
	//Google Credit Text
	public string GoogleCredits;
	private UITextInstance textGoogleCredits;
	
	//GUI text assets
	private UIButton buttonBack;
	private UIText DS24;
	private UIText DS10;
	
	//set the character starting position
	private Vector3 startPosition = new Vector3(-238.3104f, 19.92009f, -90.93068f);//Platform01
	private Vector3 startRotation = new Vector3(0f, 91.58832f, 0f);//Platform01

	void Start()
	{
		DebriefManager.setPartNum("02");
		GlobalManager.GameOver += new GlobalManager.GameEvent(GameOver);
		
		// A value of 1 selects the Paula prefab; every other value falls through to the Justin
		// prefab, and both branches apply the same fixed start pose.
		if(GlobalManager.characterSelected == 1){
			GameObject player01 = (GameObject)Instantiate(paulaPrefab);
			player01.transform.position = startPosition;
			player01.transform.eulerAngles = startRotation;
		}else{
			GameObject player01 = (GameObject)Instantiate(justinPrefab);
			player01.transform.position = startPosition;
			player01.transform.eulerAngles = startRotation;
		}
		// The spawned instance is found again by tag instead of being kept from Instantiate; if no
		// active object carries the Player tag this returns null and the SendMessage below fails.
		character = GameObject.FindWithTag("Player");
		
		character.SendMessage("DeactivateCharacter");
		Camera.main.SendMessage("DisableFollow");
		
		// The camera's scene pose is saved before being overwritten with the overview pose, since
		// that saved pose is the target the intro tween returns to.
		mainCameraPosition = Camera.main.transform.position;
		mainCameraRotation = Camera.main.transform.rotation.eulerAngles;
		Camera.main.transform.position = overviewPosition.transform.position;
		Camera.main.transform.rotation = overviewPosition.transform.rotation;
		
		// oncompletetarget sends the callback to this manager rather than the camera; the rotation
		// tween has no callback but shares the 8-second time, so both finish together.
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name","moveCamera","position",mainCameraPosition,"time",8f,"oncomplete","CompleteReturn","oncompletetarget",gameObject));
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name","rotateCamera","rotation",mainCameraRotation,"time",8f));
		
		//GUI initialisation
	    buttonBack = UIButton.create(this.MCTGUI, "Back_Red.png", "Back_Red.png");
		buttonBack.transform.pixelsFromTopLeft(20,20);
		buttonBack.onTouchUpInside += buttonBackPressed;
		buttonBack.touchDownSound = buttonSound;
		
		DS24 = new UIText("DroidSans24", "DroidSans24.png");
		DS10 = new UIText("DroidSans10", "DroidSans10.png");
		SoundTrack.startSoundTrack();
		displayGoogleCredits();
	}

	void OnDestroy()
	{
		// C# delegate removal matches on target and method, so this new delegate instance removes
		// the one added in Start and stops the static event from calling a destroyed manager.
		GlobalManager.GameOver -= new GlobalManager.GameEvent(GameOver);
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
		SoundTrack.stopSoundTrack();
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("LoadPath");
	}
	
	void moveCameraGameEnd()
	{
		// Moves the camera back to the overview pose over fadeTime seconds, the reverse of the
		// intro move.
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name","moveCamera","position",overviewPosition.transform.position,"time",fadeTime));
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name","rotateCamera","rotation",overviewPosition.transform.rotation.eulerAngles,"time",fadeTime));
	}
	
	void CompleteReturn()
	{
		Camera.main.SendMessage("EnableFollow");
		introFinished = true;
		character.SendMessage("ActivateCharacter");
		GameObject casualties = GameObject.Find("Casualties");
		casualties.BroadcastMessage("ActivateCasualty");
		HUDManager.createHUD(0,4);
	}
	
	public void GameOver(){
		moveCameraGameEnd();
		//hide GUI
		buttonBack.destroy();
	}
}
