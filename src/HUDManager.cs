/*
 * Shows a counter of answered items against a total and a running mm:ss timer, and ends the stage
 * once every item is answered. Static methods reach the single component through the instance
 * field set in Start, so Start must have run, and createHUD or createHUDTutorial must be called
 * before the count, move or destroy methods touch the UI they build. Once the count reaches the
 * total, incrementHUDCount stores the elapsed time and triggers game over, and the results are
 * then read back through the getters.
 */
using UnityEngine;
using System.Collections;

public class HUDManager : MonoBehaviour 
{    
	public UIToolkit MCTGUI;
    
	/// <summary>
	/// Maps each item ID to its latest isCorrect value; only a first-time key raises HUDCount, and
	/// getHUDCorrect sums the stored values.
	/// </summary>
	private Hashtable HUDCountTable = new Hashtable();
	private int HUDCount;
    private int HUDTotal;
	private int HUDCorrect;
	private float startTime;
    private float endTime;
    private string textTime;
    private bool timerStarted = false;
    
    /// <summary>
    /// Set in Start and used by every static method, so those methods need a started HUDManager in
    /// the scene.
    /// </summary>
    private static HUDManager instance;
    private UIButton buttonHUD;
    private UIText DS24;
    private UITextInstance textTimer;
    private UITextInstance textCount;
    
	void Start ()
	{
        instance = this;
        GlobalManager.GameOver += GameOver;
        // Font that both create methods use to add the timer and count text.
        DS24 = new UIText("DroidSans24", "DroidSans24.png");
	}

    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling into this component after it is
        // destroyed, for example when a new scene loads.
        GlobalManager.GameOver -= GameOver;
    }

//------------------------------------------------------------------------------

	void Update ()
	{
        if (timerStarted)
        {
		    //Calculate how much time has passed
		    float fElapsedTime = Time.time - startTime;
		
		    //Each 60 seconds increment a minute
		    float fMinutes = Mathf.Floor(fElapsedTime / 60);
		    //Get the rest of the seconds to display
		    float fSeconds = Mathf.RoundToInt(fElapsedTime % 60);

		    //Seconds sometimes round up to 60 sec, which is the next minute
		    if(fSeconds == 60)
		    {
			    // Example: 119.6 s elapsed gives 1 minute and 59.6 seconds, which rounds to 60;
			    // this step turns that into 2 minutes and 0 seconds, shown as 02:00.
			    fSeconds = 0f;
			    fMinutes++;
		    }

		    //format string with 0(min):00(sec)
		    textTime = string.Format("{0:00}:{1:00}",fMinutes,fSeconds);
		    // textTimer exists only after a create call, which is why this update waits for
		    // timerStarted.
		    textTimer.text = textTime;
        }

	}
	
//------------------------------------------------------------------------------
	
    public void GameOver()
    {
        timerStarted = false;
    }

//------------------------------------------------------------------------------
	
    public void StartTimer()
    {
        // Resets the origin for both the displayed time and the endTime that incrementHUDCount
        // computes.
        startTime = Time.time;
        textTimer.text = string.Empty;
        timerStarted = true;
    }

//------------------------------------------------------------------------------
	
	public static void createHUD (int count, int total)
	{
		instance.HUDCount = count;
        instance.HUDTotal = total;
        
        // count seeds the numerator; for example, count 0 and total 10 show 0/10.
        string textLabel = count.ToString() + "/" + total.ToString();

        instance.buttonHUD = UIButton.create(instance.MCTGUI, "HUD.png", "HUD.png", 0, 0, 19);
        // The text instances below sit at fixed offsets from this button, and moveHUDTutorial
        // re-anchors the text to these same offsets.
        instance.buttonHUD.pixelsFromTopRight(20, 20);

        instance.textTimer = instance.DS24.addTextInstance("00:00", 0, 0, 1f, 18);
        instance.textTimer.pixelsFromTopRight(33, 140);
        instance.textCount = instance.DS24.addTextInstance(textLabel, 0, 0, 1f, 18);
        instance.textCount.pixelsFromTopRight(33, 30);
        
        instance.StartTimer();
	}

//------------------------------------------------------------------------------

	public static void incrementHUDCount (string itemID, int isCorrect)
	{
        // for situations where the same item comes up multiple times, ie the rainforest game
        if (instance.HUDCountTable.ContainsKey (itemID)) 
        {
            // A repeated item overwrites its earlier result without counting again. Example: A
            // correct, B wrong, then A wrong gives a count of 2 and a getHUDCorrect of 0.
            instance.HUDCountTable [itemID] = isCorrect;
        }	
        else 
        {
            instance.HUDCountTable[itemID] =  isCorrect;
			instance.HUDCount++;
        }
        
        string textLabel = instance.HUDCount.ToString() + "/" + instance.HUDTotal.ToString();

        instance.textCount.text = textLabel;

        //here is how we check it a stage is over
        if(instance.HUDCount == instance.HUDTotal)
        {
			// The stage ends only when the count exactly equals the total; endTime holds the
			// seconds since StartTimer, read later through getEndTime.
			instance.endTime = Time.time - instance.startTime;
			GlobalManager.TriggerGameOver();
        }

	}

//------------------------------------------------------------------------------

	public static void incrementHUDCorrect ()
	{
		instance.HUDCorrect++;
	}
	
//------------------------------------------------------------------------------

	public static void destroyHUD ()
	{
		// These objects exist only after createHUD or createHUDTutorial has run.
		instance.buttonHUD.destroy();
        instance.textTimer.destroy();
        instance.textCount.destroy();
	}

//------------------------------------------------------------------------------

	public static int getHUDCorrect ()
	{   
		int hudCorrect = 0;
		// The cast holds because incrementHUDCount stores only ints; an empty table gives 0.
		foreach (DictionaryEntry items in instance.HUDCountTable)
		{	
			int isCorrect = (int) items.Value;
			hudCorrect += isCorrect;
		}
		return hudCorrect;
	}
	
//------------------------------------------------------------------------------

	public static int getHUDTotal ()
	{
		return instance.HUDTotal;
	}

//------------------------------------------------------------------------------

	public static float getEndTime ()
	{
		return instance.endTime;
	}
	
//------------------------------------------------------------------------------

	public static void createHUDTutorial (int count, int total)
	{
		instance.HUDCount = count;
        instance.HUDTotal = total;
        
        string textLabel = count.ToString() + "/" + total.ToString();

        instance.buttonHUD = UIButton.create(instance.MCTGUI, "HUD.png", "HUD.png", 0, 0, 19);
        // The whole group sits 220 px lower and 380 px further in than createHUD's, with the text
        // keeping the same offsets from the button: 13 px down, and 120 or 10 px across.
        instance.buttonHUD.pixelsFromTopRight(240, 400);
        
        instance.textTimer = instance.DS24.addTextInstance("00:00", 0, 0, 1f, 18);
        instance.textTimer.pixelsFromTopRight(253, 520);
        instance.textCount = instance.DS24.addTextInstance(textLabel, 0, 0, 1f, 18);
        instance.textCount.pixelsFromTopRight(253, 410);
        
        instance.StartTimer();
	}
	
//------------------------------------------------------------------------------

	public static void moveHUDTutorial ()
	{
		// Each element slides for one second with sinusoidal easing toward absolute positions near
		// the top-right corner.
		instance.buttonHUD.positionTo(1f, new Vector3(766f, -20f, 0), Easing.Sinusoidal.easeInOut);
		UIAnimation moveTimer = instance.textTimer.positionTo(1f, new Vector3(815f, -33f, 0), Easing.Sinusoidal.easeInOut);
		UIAnimation moveCount = instance.textCount.positionTo(1f, new Vector3(952f, -33f, 0), Easing.Sinusoidal.easeInOut);

		// After the move, each text is re-anchored with createHUD's top-right offsets, so its
		// placement follows the screen corner instead of fixed coordinates.
		moveTimer.onComplete = delegate { instance.textTimer.pixelsFromTopRight(33, 140); };
		moveCount.onComplete = delegate { instance.textCount.pixelsFromTopRight(33, 30); };
	}
}
