/*
 * Starts a playable part. It registers the part number, spawns the selected character at a fixed
 * pose and flies the main camera from an overview shot back to its scene position over 8 seconds.
 * When that move ends, iTween calls CompleteReturn, which re-enables camera follow, activates the
 * character and the casualties, and builds the HUD. A GameOver event sends the camera back to the
 * overview and removes the back button.
 */
using UnityEngine;
using System.Collections;

public class Manager_04_01 : MonoBehaviour 
{	
	//----------------------------------------MCT GUI
	public UIToolkit MCTGUI;
	public AudioClip buttonSound;

	public Camera overviewPosition;
	Vector3 mainCameraPosition;	
	Vector3 mainCameraRotation;	

	public float fadeTime = 2;

	bool introFinished = false;
	
	public GameObject paulaPrefab;
	public GameObject justinPrefab;

	GameObject character;
		
	Vector3 startPosition = new Vector3(-2944.401f, 5.397275f, -3.427201f);
	Vector3 startRotation = new Vector3(0f, -54.57434f, 0f);	
	
	UIButton buttonBack;

	void Start()
	{
		DebriefManager.setPartNum("01");
		
		// OnDestroy removes this handler again. Removing it with a fresh delegate works because
		// delegates compare by target and method.
		GlobalManager.GameOver +=  new GlobalManager.GameEvent(GameOver);

		if(GlobalManager.characterSelected == 1)
		{
			GameObject player = (GameObject)Instantiate(paulaPrefab);
			player.transform.position = startPosition;
			player.transform.eulerAngles = startRotation;
		}
		else
		{
			GameObject player = (GameObject)Instantiate(justinPrefab);
			player.transform.position = startPosition;
			player.transform.eulerAngles = startRotation;
		}
		
		

		// Relies on the spawned prefab being tagged Player. The character stays inactive until
		// CompleteReturn.
		character = GameObject.FindWithTag("Player");
		character.SendMessage("DeactivateCharacter");

		Camera.main.SendMessage("DisableFollow");

		// The camera pose is saved before the camera jumps to the overview, so the tweens below
		// bring it back here.
		mainCameraPosition = Camera.main.transform.position;
		mainCameraRotation = Camera.main.transform.rotation.eulerAngles;

		Camera.main.transform.position = overviewPosition.transform.position;
		Camera.main.transform.rotation = overviewPosition.transform.rotation;
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name","moveCamera","position",mainCameraPosition, "time", 8.0f, "oncomplete", "CompleteReturn", "oncompletetarget", gameObject));
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name","rotateCamera","rotation",mainCameraRotation,"time",8.0f));

		buttonBack = UIButton.create(MCTGUI,"Back_Red.png","Back_Red.png",0,0,20);
		buttonBack.pixelsFromTopLeft(20,20);
		buttonBack.onTouchUpInside += buttonBackPressed;
		buttonBack.touchDownSound = buttonSound;
		
		SoundTrack.startSoundTrack();
	}

	void OnDestroy(){
		GlobalManager.GameOver -=  new GlobalManager.GameEvent(GameOver);
	}
	
	void buttonBackPressed (UIButton sender)
	{
		StartCoroutine(quit());
	}
	
	IEnumerator quit()
	{
		SoundTrack.stopSoundTrack();
		yield return new WaitForSeconds(2);
		Application.LoadLevel("LoadPath");
	}

	void moveCameraGameEnd()
	{
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name","moveCamera","position",overviewPosition.transform.position, "time",fadeTime));
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name","rotateCamera","rotation",overviewPosition.transform.rotation.eulerAngles, "time",fadeTime));
	}
	
	void CompleteReturn()
	{
		Camera.main.SendMessage("EnableFollow");

		introFinished = true;

		character.SendMessage("ActivateCharacter");
		GameObject casualty = GameObject.Find("Casualties");
		casualty.BroadcastMessage("ActivateCasualty");
		
		HUDManager.createHUD(0,4);
	}
	
	public void GameOver()
	{
		moveCameraGameEnd();
		buttonBack.destroy();
	}
}
