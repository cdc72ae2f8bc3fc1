/*
 * Builds an info screen in Start from buttons with text labels, and wires each button's touch-up
 * event to its own handler, with a shared sound on touch-down. The back button returns to the main
 * scene after a short delay. The social, share, support, privacy and review buttons open external
 * links through Application.OpenURL, and the share handlers build their links from the message
 * fields. The invite button updates only a running total kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfoManager : MonoBehaviour
{
    public UIToolkit MCTGUI;
    public AudioClip buttonSound;
    /// <summary>
    /// Used by the Facebook, Twitter, email and SMS share handlers, each of which percent-encodes
    /// it before placing it in a query.
    /// </summary>
    string shareMessage = "Check out this awesome Mass Casualty Triage Simulator! http://simulator.example @example_sim";
    string shareSubject = "Mass Casualty Triage Simulator";
    /// <summary>
    /// Passed as the page to share in the Facebook share link.
    /// </summary>
    string shareURL = "http://simulator.example";

    private UIButton buttonBack;
    private UIButton buttonTwitter;
    private UIButton buttonFacebook;

    private UIButton buttonFacebookShare;
    private UIButton buttonTwitterShare;
    private UIButton buttonEmailShare;
    private UIButton buttonSMSShare;
    private UIButton buttonSupport;
    private UIButton buttonPrivacy;
    private UIButton buttonFacebookInvite;
    private UIButton buttonReviewApp;
    
    /// <summary>
    /// One font for every label on the screen; each addTextInstance call adds a label drawn with
    /// it.
    /// </summary>
    private UIText DS18;
    private UITextInstance textFacebookShare;
    private UITextInstance textTwitterShare;
    private UITextInstance textEmailShare;
    private UITextInstance textSMSShare;
    private UITextInstance textSupport;
    private UITextInstance textPrivacy;
    private UITextInstance textFacebookInvite;
    private UITextInstance textReviewApp;
    private UITextInstance textCopyright;
    
    void Start ()
    {   
        DS18 = new UIText("DroidSans18", "DroidSans18.png");
        
        buttonBack = UIButton.create(MCTGUI, "Back.png", "Back.png", 0, 0, 20);
        buttonBack.pixelsFromTopLeft(20, 20);	
        buttonBack.onTouchUpInside += buttonBackPressed;
        // Every button plays this sound when touched down, while its action runs on touch-up.
        buttonBack.touchDownSound = buttonSound;
//------------------------------------------------------------------------------
        buttonTwitter = UIButton.create(MCTGUI, "Twitter.png", "Twitter.png", 0, 0, 20);
        // These two buttons are placed from the bottom-right corner, 75 px apart, unlike the grid
        // below, which is placed from the top-left.
        buttonTwitter.pixelsFromBottomRight(50, 55);	
        buttonTwitter.onTouchUpInside += buttonTwitterPressed;
        buttonTwitter.touchDownSound = buttonSound;        

        buttonFacebook = UIButton.create(MCTGUI, "Facebook.png", "Facebook.png", 0, 0, 20);
        buttonFacebook.pixelsFromBottomRight(50, 130);    
        buttonFacebook.onTouchUpInside += buttonFacebookPressed;
        buttonFacebook.touchDownSound = buttonSound;        
//------------------------------------------------------------------------------
        buttonFacebookShare = UIButton.create(MCTGUI, "Share-to-FB.png", "Share-to-FB.png", 0, 0, 20);
        buttonFacebookShare.pixelsFromTopLeft(325, 140);    
        buttonFacebookShare.onTouchUpInside += buttonFacebookSharePressed;
        buttonFacebookShare.touchDownSound = buttonSound;

        // The \n splits each label over two lines; each label is offset by (+5, +60) from its
        // button, for example a button at (325, 140) and its label at (330, 200).
        textFacebookShare = DS18.addTextInstance("Share to\nFacebook", 0, 0, 1f, 19);
        textFacebookShare.pixelsFromTopLeft(330, 200);

        // The share buttons form a two-by-two grid, with rows 100 px apart and columns 260 px
        // apart.
        buttonTwitterShare = UIButton.create(MCTGUI, "Share-to-TW.png", "Share-to-TW.png", 0, 0, 20);
        buttonTwitterShare.pixelsFromTopLeft(425, 140);    
        buttonTwitterShare.onTouchUpInside += buttonTwitterSharePressed;
        buttonTwitterShare.touchDownSound = buttonSound;

        textTwitterShare = DS18.addTextInstance("Share to\nTwitter", 0, 0, 1f, 19);
        textTwitterShare.pixelsFromTopLeft(430, 200);

        buttonEmailShare = UIButton.create(MCTGUI, "Email-Friends.png", "Email-Friends.png", 0, 0, 20);
        buttonEmailShare.pixelsFromTopLeft(325, 400);    
        buttonEmailShare.onTouchUpInside += buttonEmailSharePressed;
        buttonEmailShare.touchDownSound = buttonSound;

        textEmailShare = DS18.addTextInstance("Email to\nFriends", 0, 0, 1f, 19);
        textEmailShare.pixelsFromTopLeft(330, 460);

        buttonSMSShare = UIButton.create(MCTGUI, "sms.png", "sms.png", 0, 0, 20);
        buttonSMSShare.pixelsFromTopLeft(425, 400);    
        buttonSMSShare.onTouchUpInside += buttonSMSSharePressed;
        buttonSMSShare.touchDownSound = buttonSound;

        textSMSShare = DS18.addTextInstance("Share via\nSMS", 0, 0, 1f, 19);
        textSMSShare.pixelsFromTopLeft(430, 460);
//------------------------------------------------------------------------------
        buttonSupport = UIButton.create(MCTGUI, "Contact-Support.png", "Contact-Support.png", 0, 0, 20);
        buttonSupport.pixelsFromTopLeft(325, 660);
        buttonSupport.onTouchUpInside += buttonSupportPressed;
        buttonSupport.touchDownSound = buttonSound;

        textSupport = DS18.addTextInstance("Contact\nSupport", 0, 0, 1f, 19);
        textSupport.pixelsFromTopLeft(330, 720);

        buttonPrivacy = UIButton.create(MCTGUI, "Legal.png", "Legal.png", 0, 0, 20);
        buttonPrivacy.pixelsFromTopLeft(425, 660);    
        buttonPrivacy.onTouchUpInside += buttonPrivacyPressed;
        buttonPrivacy.touchDownSound = buttonSound;

        textPrivacy = DS18.addTextInstance("Privacy\nPolicy", 0, 0, 1f, 19);
        textPrivacy.pixelsFromTopLeft(430, 720);

        // Invite and review sit on a row 100 px below the SMS row, shifted half a column (130 px)
        // from the grid.
        buttonFacebookInvite = UIButton.create(MCTGUI, "Invite-FB.png", "Invite-FB.png", 0, 0, 20);
        buttonFacebookInvite.pixelsFromTopLeft(525, 270);    
        buttonFacebookInvite.onTouchUpInside += buttonFacebookInvitePressed;
        buttonFacebookInvite.touchDownSound = buttonSound;

        textFacebookInvite = DS18.addTextInstance("Invite Facebook\nFriends", 0, 0, 1f, 19);
        textFacebookInvite.pixelsFromTopLeft(530, 330);

        buttonReviewApp = UIButton.create(MCTGUI, "Review-App.png", "Review-App.png", 0, 0, 20);
        buttonReviewApp.pixelsFromTopLeft(525, 530);
        buttonReviewApp.onTouchUpInside += buttonReviewAppPressed;
        buttonReviewApp.touchDownSound = buttonSound;

        textReviewApp = DS18.addTextInstance("Review on\nApp Store", 0, 0, 1f, 19);
        textReviewApp.pixelsFromTopLeft(530, 590);
//------------------------------------------------------------------------------
        textCopyright = DS18.addTextInstance("Copyright ©2013 Sample Developer studio.example", 0, 0, 1f, 19);
        textCopyright.pixelsFromBottom(20);

    }

//------------------------------------------------------------------------------
    
    void buttonBackPressed (UIButton sender)
    {
        // The coroutine lets the handler return at once while the wait runs over the following
        // frames.
        StartCoroutine(buttonBackPressedAction());
    }

//------------------------------------------------------------------------------
    
    IEnumerator buttonBackPressedAction ()
    {
        // Holds the scene switch back half a second after the touch-down sound has started.
        yield return new WaitForSeconds(0.5f);
        // Loading by name needs this scene to be included in the build settings.
        Application.LoadLevel("01Main");
    }

//------------------------------------------------------------------------------
    
    void buttonTwitterPressed (UIButton sender)
    {
        Application.OpenURL("http://twitter.com/example_sim");
    }

//------------------------------------------------------------------------------

    void buttonFacebookPressed (UIButton sender)
    {
        Application.OpenURL("https://www.facebook.com/example.sim");
    }

//------------------------------------------------------------------------------
    
    void buttonFacebookSharePressed (UIButton sender)
    {
        // EscapeDataString percent-encodes spaces, '@', '&' and '?', so the text cannot break the
        // query; for example, a space becomes %20.
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(shareURL) + "&quote=" + System.Uri.EscapeDataString(shareMessage));
    }

//------------------------------------------------------------------------------
    
    void buttonTwitterSharePressed (UIButton sender)
    {
        // Only the message is sent, and it already contains the link.
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(shareMessage));
    }

//------------------------------------------------------------------------------
    
    void buttonEmailSharePressed (UIButton sender)
    {
        // Nothing comes before '?', so the mail app opens with only the subject and body filled,
        // and the user adds recipients.
        Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString(shareSubject) + "&body=" + System.Uri.EscapeDataString(shareMessage));
    }

//------------------------------------------------------------------------------
    
    void buttonSMSSharePressed (UIButton sender)
    {
        // As with email, no number comes before '?', which leaves the recipient to the user.
        Application.OpenURL("sms:?body=" + System.Uri.EscapeDataString(shareMessage));
    }

//------------------------------------------------------------------------------
    
    void buttonSupportPressed (UIButton sender)
    {
        // Opens a new mail to the support address with no subject or body.
        Application.OpenURL("mailto:support@studio.example");
    }

//------------------------------------------------------------------------------
    
    void buttonPrivacyPressed (UIButton sender)
    {
        Application.OpenURL("http://studio.example/privacy");
    }

//------------------------------------------------------------------------------
    
    void buttonFacebookInvitePressed (UIButton sender)
    {

        // The count is a fixed string parsed to 2, so each press adds 2 to the stored total.
        string friendsInvited = "2";
        int i = int.Parse(friendsInvited);
        
        int totalInvited;
        // A missing key starts the total at 0; for example, with no key, three presses store 2, 4
        // and 6.
        if (PlayerPrefs.HasKey("totalFriendsInvited"))
        {
            totalInvited = PlayerPrefs.GetInt("totalFriendsInvited");
        }
        else 
        {
            totalInvited = 0;
            PlayerPrefs.SetInt("totalFriendsInvited", totalInvited);
        }
        
        totalInvited = totalInvited + i;
        // Written back to PlayerPrefs so that the total persists across app sessions.
        PlayerPrefs.SetInt("totalFriendsInvited", totalInvited);
    }

//------------------------------------------------------------------------------
    
    void buttonReviewAppPressed (UIButton sender)
    {
        // Opens the store's user-reviews page for the app named by the id parameter.
        Application.OpenURL("http://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_STORE_ID");
    }

}
