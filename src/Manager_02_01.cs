using UnityEngine;
using System.Collections;

// Module 02 Scenario 01 Manager

public class Manager_02_01 : MonoBehaviour
{
    /// <summary>
    /// Scenario flow without a briefing dialog: play starts as soon as the camera fly-in ends.
    /// </summary>
    public UIToolkit MCTGUI;
    public AudioClip buttonSound;
    public float fadeTime = 2.0f;
    public Camera overviewPosition;
    public GameObject paulaPrefab;
    public GameObject justinPrefab;
    public string GoogleCredits;

    // Start position of characters
    Vector3 startPosition = new Vector3(-459.9873f, -0.8454723f, -316.8574f);
    Vector3 startRotation = new Vector3(0.0000f, -302.9582f, 0.0000f);

    // Google Credits
    UITextInstance textGoogleCredits;

    // Transitioning Variables
    Vector3 mainCameraPosition;
    Vector3 mainCameraRotation;

    // Intro Variables
    bool introFinished = false;

    // Character Prefabs
    GameObject character;

    // UI Buttons
    UIButton buttonBack;

    // UI Text
    UIText DS24;
    UIText DS10;

    // Use this for initialization
    void Start()
    {
        // Set the scenario id for debriefing
        DebriefManager.setPartNum("01");

        // Add Event Handlers
        GlobalManager.GameOver += new GlobalManager.GameEvent(GameOver);

        // Decide which character prefab to instantiate
        if (GlobalManager.characterSelected == 1)
        {
            GameObject paulaMain = (GameObject)Instantiate(paulaPrefab);
            paulaMain.transform.position = startPosition;
            paulaMain.transform.eulerAngles = startRotation;
        }
        else
        {
            GameObject justinMain = (GameObject)Instantiate(justinPrefab);
            justinMain.transform.position = startPosition;
            justinMain.transform.eulerAngles = startRotation;
        }

        // Find the main character
        character = GameObject.FindWithTag("Player");
        // Turn off character control and camera follow
        character.SendMessage("DeactivateCharacter");
        Camera.main.SendMessage("DisableFollow");

        // Store camera views
        mainCameraPosition = Camera.main.transform.position;
        mainCameraRotation = Camera.main.transform.rotation.eulerAngles;

        //--------------------------------------------------------------//
        // Create an overview of the entire scene using the beginning camera placement
        Camera.main.transform.position = overviewPosition.transform.position;
        Camera.main.transform.rotation = overviewPosition.transform.rotation;

        // Move back to the standard position
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name", "moveCamera", "position", mainCameraPosition, "time", 8.0f,
                                                          "oncomplete", "CompleteReturn", "oncompletetarget", this.gameObject));
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name", "rotateCamera", "rotation", mainCameraRotation, "time", 8.0f));
        //--------------------------------------------------------------//

        // Create UI buttons
        buttonBack = UIButton.create(MCTGUI, "Back_Red.png", "Back_Red.png", 0, 0, 20);
        buttonBack.pixelsFromTopLeft(20, 20);
        buttonBack.onTouchUpInside += buttonBackPressed; buttonBack.touchDownSound = buttonSound;

        // Create UI text
        DS24 = new UIText("DroidSans24", "DroidSans24.png");
        DS10 = new UIText("DroidSans10", "DroidSans10.png");

        // Start the soundtrack and display message
        SoundTrack.startSoundTrack();
        displayGoogleCredits();
    }

    void OnDestroy()
    {
        // Remove event handlers
        GlobalManager.GameOver -= new GlobalManager.GameEvent(GameOver);
    }

    void displayGoogleCredits()
    {
        textGoogleCredits = DS10.addTextInstance(GoogleCredits, 0, 0, 1, 18);
        textGoogleCredits.pixelsFromBottomRight(5, 5);
    }

    void buttonBackPressed(UIButton sender)
    {
        StartCoroutine(quit());
    }

    IEnumerator quit()
    {
        // stop the soundtrack
        SoundTrack.stopSoundTrack();
        // The 2 s wait covers the 0.5 s soundtrack fade-out before the next scene loads.
        yield return new WaitForSeconds(2.0f);
        Application.LoadLevel("LoadPath");
    }

    void moveCameraGameEnd()
    {
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("name", "moveCamera", "position", overviewPosition.transform.position, "time", fadeTime));
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("name", "rotateCamera", "rotation", overviewPosition.transform.rotation.eulerAngles, "time", fadeTime));
    }

    void CompleteReturn()
    {
        // Activate character movement
        Camera.main.SendMessage("EnableFollow");
        // Set introduction to complete
        introFinished = true;
        // Activate the character and casualty
        character.SendMessage("ActivateCharacter");
        GameObject casualty = GameObject.Find("Casualties");
        casualty.BroadcastMessage("ActivateCasualty");
        // HUD opened with 0 and 4 for this scenario, against 0 and 2 in Module 01 Scenario 02.
        HUDManager.createHUD(0, 4);
    }

    public void GameOver()
    {
        // Returns the camera to the overview over fadeTime seconds; the Back button is removed at
        // game end.
        moveCameraGameEnd();
        buttonBack.destroy();
    }
}
