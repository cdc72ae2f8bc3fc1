using UnityEngine;
using System.Collections;

// Module 01 Scenario 02 Manager

public class Manager_01_02 : MonoBehaviour
{
    /// <summary>
    /// Scenario flow: place the chosen character, fly the camera from the overview back to its
    /// start view, then show the briefing and wait for the green check.
    /// </summary>
    public UIToolkit MCTGUI;
    public AudioClip buttonSound;
    public float fadeTime = 2.0f;
    public Camera overviewPosition;
    public GameObject paulaPrefab;
    public GameObject justinPrefab;
    public string GoogleCredits;

    // Start position of characters
    Vector3 startPosition = new Vector3(-340.8900f, 39.3083f, 114.2986f);
    Vector3 startRotation = new Vector3(0.0000f, 248.4368f, 0.0000f);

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

    // Variables used for the dialog
    UIButton buttonDialogBG;
    UIButton buttonYes;
    UITextInstance textDialog;
    bool dialogActive = false;

    // Use this for initialization
    void Start()
    {
        // Set the scenario id for debriefing
        DebriefManager.setPartNum("02");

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
        // The camera's scene placement is saved before it jumps to the overview, since that
        // placement is the fly-back target.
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

        // Create dialog info and text for introduction
        string dialogText = "Welcome to the Academy Part II.\n\nTriage the two casualties\nto complete this level.\n\nClick the green check mark to continue.";
        // The intro finishes later, so the dialog starts without its Yes button; CompleteReturn
        // adds it when the camera lands.
        createDialog(dialogText);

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
        yield return new WaitForSeconds(2.0f);
        Application.LoadLevel("LoadPath");
    }

    public void GameOver()
    {
        moveCameraGameEnd();
        buttonBack.destroy();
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
        // Create the Yes button once the intro is finished
        createButtonYes();
    }

    void createDialog(string dialogText)
    {
        // create the dialog if it is not already active
        if (!dialogActive)
        {
            // Create the entire dialog contents
            createButtonDialogBG();
            // Create a Yes if we are done with the intro
            if (introFinished)
            {
                createButtonYes();
            }
            createTextDialog(dialogText);

            // Set this now true as the dialog is now active
            dialogActive = true;
        }
    }

    void destroyDialog()
    {
        // destroy the dialog if it is currently active
        if (dialogActive)
        {
            // Unlike the menu dialog, these parts are destroyed and rebuilt each time rather than
            // hidden.
            buttonDialogBG.destroy();
            buttonYes.destroy();
            textDialog.destroy();
            dialogActive = false;
        }
    }

    void createButtonYes()
    {
        // create the Yes button
        buttonYes = UIButton.create(MCTGUI, "Yes.png", "Yes.png", 0, 0, 19);
        buttonYes.pixelsFromTopLeft(420, 760);
        buttonYes.onTouchUpInside += buttonYesPressed; buttonYes.touchDownSound = buttonSound;
    }

    void createTextDialog(string dialogText)
    {
        textDialog = DS24.addTextInstance(dialogText, 0, 0, 1, 19);
        textDialog.pixelsFromTop(120);
    }

    void createButtonDialogBG()
    {
        // create the dialog background
        buttonDialogBG = UIButton.create(MCTGUI, "DialogBG.png", "DialogBG.png", 0, 0, 20);
        buttonDialogBG.pixelsFromTop(100);
    }

    /// <summary>
    /// Starting play: enable the player, wake every casualty under "Casualties", and open the HUD
    /// with 0 and 2, matching the two casualties in the briefing.
    /// </summary>
    void buttonYesPressed(UIButton sender)
    {
        destroyDialog();
        character.SendMessage("ActivateCharacter");
        GameObject casualty = GameObject.Find("Casualties");
        casualty.BroadcastMessage("ActivateCasualty");
        HUDManager.createHUD(0, 2);
    }
}
