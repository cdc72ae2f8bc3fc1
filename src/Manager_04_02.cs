/*
 * Sets up part 02 for play. A game-over handler is registered, and characterSelected chooses the
 * prefab: 1 gives paulaPrefab, any other value justinPrefab, placed at a fixed pose. The camera
 * opens on the overview camera's view and tweens over 8 seconds back to where it started. When
 * that move ends, iTween calls CompleteReturn, which turns follow back on, activates the character
 * and casualties and creates the HUD. On game over the camera returns to the overview over
 * fadeTime seconds and the back button is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Manager_04_02 : MonoBehaviour 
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
		
	Vector3 startPosition = new Vector3(3.044684f, 0.5f, -43.4741f);
	Vector3 startRotation = new Vector3(0f, 358.8763f, 0f);	
	
	UIButton buttonBack;

	void Start()
	{
		DebriefManager.setPartNum("02");
		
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
		
		

		// Finds the spawned player by tag and freezes it until the intro camera move finishes.
		character = GameObject.FindWithTag("Player");
		character.SendMessage("DeactivateCharacter");

		Camera.main.SendMessage("DisableFollow");

		// Captured before the jump to the overview; these values are the targets of the return
		// tween.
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
	
	/// <summary>
	/// Stops the soundtrack, waits 2 seconds, then loads the path scene.
	/// </summary>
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
