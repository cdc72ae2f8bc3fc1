/*
 * Builds the main menu. It reuses or creates a soundtrack object that survives scene loads, reads
 * totals from PlayerPrefs into display strings, and wires buttons that pick a character, open the
 * info scene or social pages, or show a confirmation dialog. The dialog's elements are all created
 * hidden in Start and only toggled afterwards, with dialogActive guarding show and hide. Answering
 * Yes zeroes the stored stat, score, star, time and completion keys, then rereads the totals and
 * pushes the new strings into the on-screen text.
 */
using UnityEngine;
using System.Collections;

public class MainManager : MonoBehaviour
{
    public UIToolkit MCTGUI;
    public AudioClip buttonSound;
    public GameObject soundTrackPrefab;
    string shareMessage = "Check out this awesome Mass Casualty Triage Simulator! http://simulator.example @example_sim";
    string shareURL = "http://simulator.example";
    public Texture2D shareImage;

    // UI Elements
    UIButton buttonInformation;
    UIButton buttonSettings;
    UIButton buttonPlayPaula;
    UIButton buttonPlayJustin;
    UIButton buttonShareSocial;
    UIButton buttonStats;
    UIButton buttonTwitter;
    UIButton buttonFacebook;

    // UI Text
    UIText DS24;
    UITextInstance textTotalStars;
    UITextInstance textTotalTriaged;
    UITextInstance textTotalAccuracy;
    UITextInstance textTotalTime;

    // Variables used for total statistics
    int totalStars, totalTriaged, totalAccuracy, totalTime;
    /// <summary>
    /// Display strings filled by getPlayerStats: the stored number as text, or "--" when its key
    /// has never been written.
    /// </summary>
    string strTotalStars, strTotalTriaged, strTotalAccuracy, strTotalTime;

    // Soundtrack manager for mainsoundtrack script
    GameObject st;

    // Variables used for the dialog when accessing Settings
    UIButton buttonDialogBG;
    UIButton buttonYes;
    UIButton buttonNo;
    UITextInstance textDialog;
    bool dialogActive = false;
    /// <summary>
    /// Set by OnApplicationPause, then read and cleared by the two Open*Page coroutines.
    /// </summary>
    bool leftApp = false;

    void Start()
    {
        // Get a reference to Mainsoundtrack (if it hasn't been instantiated yet) and start soundtrack
        st = GameObject.Find("MainSoundTrack(Clone)");
        // Unity names an instantiated prefab copy with "(Clone)", so returning to the menu finds
        // the copy kept alive from an earlier visit. That copy is reused as is, and its music is
        // not restarted.
        if (!st)
        {
            st = (GameObject)Instantiate(soundTrackPrefab);
            // Make sure sound track does not get destroyed as this object will be destroyed 
            DontDestroyOnLoad(st);
            // Sent by name, so any component on the new object with a startSoundTrack method
            // receives it. On MainSoundTrack that starts the fade-in and the credit display.
            st.SendMessage("startSoundTrack");
        }

        // grab stats to display (if any)
        getPlayerStats();

        // Create and position buttons
        buttonSettings = UIButton.create(MCTGUI, "Settings.png", "Settings.png", 0, 0, 20);
        buttonSettings.pixelsFromTopRight(20, 20);
        buttonSettings.onTouchUpInside += buttonSettingsPressed;
        buttonSettings.touchDownSound = buttonSound;

        buttonInformation = UIButton.create(MCTGUI, "Information.png", "Information.png", 0, 0, 20);
        buttonInformation.pixelsFromTopRight(20, 95);
        buttonInformation.onTouchUpInside += buttonInformationPressed;
        buttonInformation.touchDownSound = buttonSound;
        
        buttonPlayPaula = UIButton.create(MCTGUI, "Paula_en.png", "Paula_en.png", 0, 0, 20);
        buttonPlayPaula.pixelsFromTopLeft(320, 60);
        buttonPlayPaula.onTouchUpInside += buttonPlayPaulaPressed;
        buttonPlayPaula.touchDownSound = buttonSound;
        
        buttonPlayJustin = UIButton.create(MCTGUI, "Justin_en.png", "Justin_en.png", 0, 0, 20);
        buttonPlayJustin.pixelsFromTopLeft(320, 430);
        buttonPlayJustin.onTouchUpInside += buttonPlayJustinPressed;
        buttonPlayJustin.touchDownSound = buttonSound;
        
        buttonStats = UIButton.create(MCTGUI, "Stats_BG_en.png", "Stats_BG_en.png", 0, 0, 20);
        // No touch handler is attached, so this button only displays its image.
        buttonStats.pixelsFromTopLeft(250, 785);

        buttonTwitter = UIButton.create(MCTGUI, "Twitter.png", "Twitter.png", 0, 0, 20);
        buttonTwitter.pixelsFromBottomRight(50, 55);
        buttonTwitter.onTouchUpInside += buttonTwitterPressed;
        buttonTwitter.touchDownSound = buttonSound;

        buttonFacebook = UIButton.create(MCTGUI, "Facebook.png", "Facebook.png", 0, 0, 20);
        buttonFacebook.pixelsFromBottomRight(50, 130);
        buttonFacebook.onTouchUpInside += buttonFacebookPressed;
        buttonFacebook.touchDownSound = buttonSound;

        // Create and position text
        DS24 = new UIText("DroidSans24", "DroidSans24.png");

        // The stat strings are already filled because getPlayerStats ran earlier in Start. Moving
        // that call below here would create these instances with null text.
        textTotalStars = DS24.addTextInstance(strTotalStars, 0, 0, 1, 19);
        textTotalStars.pixelsFromTopRight(273, 140);

        textTotalTriaged = DS24.addTextInstance(strTotalTriaged, 0, 0, 1, 19);
        textTotalTriaged.pixelsFromTopRight(348, 140);

        textTotalAccuracy = DS24.addTextInstance(strTotalAccuracy, 0, 0, 1, 19);
        textTotalAccuracy.pixelsFromTopRight(417, 150);

        textTotalTime = DS24.addTextInstance(strTotalTime, 0, 0, 1, 19);
        textTotalTime.pixelsFromTopRight(495, 150);

        // Create and position Settings Dialog
        buttonYes = UIButton.create(MCTGUI, "Yes.png", "Yes.png", 0, 0, 17);
        // The Yes, No, text and background elements are built once here and hidden. createDialog
        // and destroyDialog only flip their hidden flags.
        buttonYes.pixelsFromTopRight(167, 90);
        buttonYes.onTouchUpInside += buttonYesPressed;
        buttonYes.touchDownSound = buttonSound;
        buttonYes.hidden = true;
        
        buttonNo = UIButton.create(MCTGUI, "No.png", "No.png", 0, 0, 17);
        buttonNo.pixelsFromTopRight(167, 30);
        buttonNo.onTouchUpInside += buttonNoPressed;
        buttonNo.touchDownSound = buttonSound;
        buttonNo.hidden = true;

        textDialog = DS24.addTextInstance("Do you want to\nclear all user data?", 0, 0, 1, 17);
        textDialog.pixelsFromTopRight(110, 30);
        textDialog.hidden = true;
        
        buttonDialogBG = UIButton.create(MCTGUI, "ConfirmationBG.png", "ConfirmationBG.png", 0, 0, 18);
        buttonDialogBG.pixelsFromTopRight(100, 20);
        buttonDialogBG.hidden = true;
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Writes zero to the total, per-part score, star, time and completion keys, including the two
    /// count keys that are not read in this class. Because the keys then exist, getPlayerStats
    /// afterwards shows "0" for each total rather than "--".
    /// </summary>
    void resetStats()
    {
        // PlayerPrefs Total Stats
        PlayerPrefs.SetInt("totalStars", 0);
        PlayerPrefs.SetInt("totalTriaged", 0);
        PlayerPrefs.SetInt("totalAccuracy", 0);
        PlayerPrefs.SetInt("totalAccuracyCount", 0);
        PlayerPrefs.SetInt("totalTime", 0);
        PlayerPrefs.SetInt("totalTimeCount", 0);
        
        // PlayerPrefs Module Scores
        PlayerPrefs.SetInt("01_01Score", 0);
        PlayerPrefs.SetInt("01_02Score", 0);
        PlayerPrefs.SetInt("02_01Score", 0);
        PlayerPrefs.SetInt("02_02Score", 0);
        PlayerPrefs.SetInt("03_01Score", 0);
        PlayerPrefs.SetInt("03_02Score", 0);
        PlayerPrefs.SetInt("04_01Score", 0);
        PlayerPrefs.SetInt("04_02Score", 0);

        // PlayerPrefs Module Stars
        PlayerPrefs.SetInt("01_01Stars", 0);
        PlayerPrefs.SetInt("01_02Stars", 0);
        PlayerPrefs.SetInt("02_01Stars", 0);
        PlayerPrefs.SetInt("02_02Stars", 0);
        PlayerPrefs.SetInt("03_01Stars", 0);
        PlayerPrefs.SetInt("03_02Stars", 0);
        PlayerPrefs.SetInt("04_01Stars", 0);
        PlayerPrefs.SetInt("04_02Stars", 0);

        // PlayerPrefs Module Times
        PlayerPrefs.SetInt("01_01Time", 0);
        PlayerPrefs.SetInt("01_02Time", 0);
        PlayerPrefs.SetInt("02_01Time", 0);
        PlayerPrefs.SetInt("02_02Time", 0);
        PlayerPrefs.SetInt("03_01Time", 0);
        PlayerPrefs.SetInt("03_02Time", 0);
        PlayerPrefs.SetInt("04_01Time", 0);
        PlayerPrefs.SetInt("04_02Time", 0);

        // PlayerPrefs Module Complete
        PlayerPrefs.SetInt("01_briefing_Complete", 0);
        PlayerPrefs.SetInt("01_01_Complete", 0);
        PlayerPrefs.SetInt("01_02_Complete", 0);
        PlayerPrefs.SetInt("02_briefing_Complete", 0);
        PlayerPrefs.SetInt("02_01_Complete", 0);
        PlayerPrefs.SetInt("02_02_Complete", 0);
        PlayerPrefs.SetInt("03_briefing_Complete", 0);
        PlayerPrefs.SetInt("03_01_Complete", 0);
        PlayerPrefs.SetInt("03_02_Complete", 0);
        PlayerPrefs.SetInt("04_briefing_Complete", 0);
        PlayerPrefs.SetInt("04_01_Complete", 0);
        PlayerPrefs.SetInt("04_02_Complete", 0);

        // Update stats view
        getPlayerStats();
        // getPlayerStats only refreshes the strings, so the text instances must be reassigned here
        // or the screen keeps the old numbers.
        textTotalStars.text = strTotalStars;
        textTotalTriaged.text = strTotalTriaged;
        textTotalAccuracy.text = strTotalAccuracy;
        textTotalTime.text = strTotalTime;
    }

    /// <summary>
    /// Each of the four totals is handled the same way. For example, a stored totalTriaged of 12
    /// gives the int 12 and the string "12", while a missing key gives 0 and "--".
    /// </summary>
    void getPlayerStats()
    {
        // totalStars
        if (PlayerPrefs.HasKey("totalStars"))
        {
            totalStars = PlayerPrefs.GetInt("totalStars");
            strTotalStars = totalStars.ToString();
        }
        else
        {
            totalStars = 0;
            strTotalStars = "--";
        }

        // totalTriaged
        if (PlayerPrefs.HasKey("totalTriaged"))
        {
            totalTriaged = PlayerPrefs.GetInt("totalTriaged");
            strTotalTriaged = totalTriaged.ToString();
        }
        else
        {
            totalTriaged = 0;
            strTotalTriaged = "--";
        }

        // totalAccuracy
        if (PlayerPrefs.HasKey("totalAccuracy"))
        {
            totalAccuracy = PlayerPrefs.GetInt("totalAccuracy");
            strTotalAccuracy = totalAccuracy.ToString();
        }
        else
        {
            totalAccuracy = 0;
            strTotalAccuracy = "--";
        }

        // totalTime
        if (PlayerPrefs.HasKey("totalTime"))
        {
            totalTime = PlayerPrefs.GetInt("totalTime");
            strTotalTime = totalTime.ToString();
        }
        else
        {
            totalTime = 0;
            strTotalTime = "--";
        }
    }

    /// <summary>
    /// Sends destroyCredits to the soundtrack object, which stops its credit coroutine and removes
    /// the credit text. The scene then loads half a second after the touch.
    /// </summary>
    void buttonInformationPressed(UIButton sender)
    {
        // destroy the soundtrack credits
        st.SendMessage("destroyCredits");
        StartCoroutine(informationButtonAction());
    }

    IEnumerator informationButtonAction()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("10Info");
    }

    /// <summary>
    /// No scene change follows, but the credit line is still removed before the dialog appears.
    /// </summary>
    void buttonSettingsPressed(UIButton sender)
    {
        // destroy the soundtrack credits
        st.SendMessage("destroyCredits");

        Debug.Log("Settings Button Pressed");
        createDialog();
    }

    void buttonPlayPaulaPressed(UIButton sender)
    {
        // destroy the soundtrack credits
        st.SendMessage("destroyCredits");

        // The value is kept across the scene load in a static field. The scenario managers
        // instantiate the first character prefab when it is 1 and the other prefab for any other
        // value; the Justin handler sets 2.
        GlobalManager.characterSelected = 1;
        StartCoroutine(buttonPlayAction());
    }

    void buttonPlayJustinPressed(UIButton sender)
    {
        // destroy the soundtrack credits
        st.SendMessage("destroyCredits");

        GlobalManager.characterSelected = 2;
        StartCoroutine(buttonPlayAction());
    }

    /// <summary>
    /// Shared by both play handlers; it loads the scenario scene half a second after the touch.
    /// </summary>
    IEnumerator buttonPlayAction()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("02Scenario");
    }

    void buttonShareSocialPressed(UIButton sender)
    {
        Debug.Log("Share Social Pressed");
    }

    void buttonTwitterPressed(UIButton sender)
    {
        Application.OpenURL("http://twitter.com/example_sim");
    }

    void buttonFacebookPressed(UIButton sender)
    {
        Application.OpenURL("https://www.facebook.com/example.sim");
    }

    /// <summary>
    /// Tries the app's URL scheme first and waits one second. If OnApplicationPause fired in that
    /// time, the app is taken to have opened and the flag is cleared for the next call; otherwise
    /// the web page is opened instead.
    /// </summary>
    IEnumerator OpenTwitterPage()
    {
        Application.OpenURL("twitter://user?id=0000000000");
        yield return new WaitForSeconds(1);
        if (leftApp)
        {
            leftApp = false;
        }
        else
        {
            Application.OpenURL("http://twitter.com/example_sim");
        }
    }

    /// <summary>
    /// Follows the same app-first, web-fallback steps as OpenTwitterPage and shares the same
    /// leftApp flag.
    /// </summary>
    IEnumerator OpenFacebookPage()
    {
        Application.OpenURL("fb://profile/000000000000000");
        yield return new WaitForSeconds(1);
        if (leftApp)
        {
            leftApp = false;
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/example.sim");
        }
    }

    /// <summary>
    /// Unity calls this when the application's pause state changes. The flag is set on every call
    /// and is cleared only by the two Open*Page coroutines.
    /// </summary>
    void OnApplicationPause()
    {
        leftApp = true;
    }

    /// <summary>
    /// Repeated Settings presses do nothing while the dialog shows, since dialogActive stays true
    /// until destroyDialog runs.
    /// </summary>
    void createDialog()
    {
        // create the dialog if it is not already active
        if (!dialogActive)
        {
            // Create the entire dialog contents
            createButtonDialogBG();
            createButtonYes();
            createButtonNo();
            createTextDialog();

            // Set this now true as the dialog is now active
            dialogActive = true;
        }
    }

    /// <summary>
    /// Hides the elements rather than destroying them, so the next createDialog can simply unhide
    /// the same objects.
    /// </summary>
    void destroyDialog()
    {
        // destroy the dialog if it is currently active
        if (dialogActive)
        {
            buttonDialogBG.hidden = true;
            buttonYes.hidden = true;
            buttonNo.hidden = true;
            textDialog.hidden = true;
            dialogActive = false;
        }
    }

    /// <summary>
    /// This helper and the three below it only clear the hidden flag on elements built in Start.
    /// </summary>
    void createButtonYes()
    {
        // show the button
        buttonYes.hidden = false;
    }

    void createButtonNo()
    {
        // show the button
        buttonNo.hidden = false;
    }

    void createTextDialog()
    {
        textDialog.hidden = false;
    }

    void createButtonDialogBG()
    {
        // show the background
        buttonDialogBG.hidden = false;
    }

    /// <summary>
    /// The dialog is hidden first; resetStats then zeroes the stored keys and refreshes the four
    /// totals on screen.
    /// </summary>
    void buttonYesPressed(UIButton sender)
    {
        Debug.Log("reset user data");
        destroyDialog();
        resetStats();
    }

    /// <summary>
    /// Closes the dialog without touching any stored data.
    /// </summary>
    void buttonNoPressed(UIButton sender)
    {
        destroyDialog();
    }
}
