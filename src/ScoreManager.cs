/*
 * Shows the end-of-run results panel. When the static GlobalManager.GameOver event fires, GameOver
 * builds the panel, works out the score from HUDManager's counts and end time, records it, then
 * animates the score counting up. The score mixes accuracy with speed measured against a
 * per-casualty time allowance, and it maps to zero to three stars through the onestar, twostar and
 * threestar thresholds. Results go both to ScoreUpdater's lifetime totals and to per-scenario,
 * per-level bests in PlayerPrefs. The static instance lets the static debriefComplete reach the
 * live panel.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour {
	/// <summary>
	/// Set in Start, so it points at the most recently started ScoreManager; debriefComplete goes
	/// through it.
	/// </summary>
	static ScoreManager instance;

	//GUI Elements
	public UIToolkit	MCTGUI;

	//Score Panel
	public AudioClip	buttonSound;
	public AudioClip	starOneSound;
	public AudioClip	starTwoSound;
	public AudioClip	starThreeSound;

	public Texture2D	shareImagePaula;	
	public Texture2D	shareImageJustin;	

	bool	oneStarDisplayed;
	bool	twoStarDisplayed;
	bool	threeStarDisplayed;
	int		scoreCount;
	int		finalScore;
	/// <summary>
	/// Seconds of time budget per casualty; 10 casualties give a 600-second allowance.
	/// </summary>
	public int		allowancePerCasualty = 60;
	int		starCount;
	/// <summary>
	/// The speed term is also multiplied by accuracy, so a fast run with few correct triages scores
	/// little.
	/// </summary>
	public float	scoreFactorCorrect = 50000.0f;
	public float	scorefactorTime = 100000.0f;
	public int		finalScoreMax = 300000;
	float	percentageCorrect;
	float	percentageTime;
	string	shareMessage = "Check out this awesome Mass Casualty Triage Simulator! http://mct.example @ExampleSim";
	string	correctString;
	string	percentageCorrectString;
	string	timeTakenString;
	string	percentageTimeString;
	string	scenarioNum = string.Empty;
	string	scenarioLevel = string.Empty;

	/// <summary>
	/// The else-if chain in calculateScore checks threestar first, so these must rise from onestar
	/// to threestar for every star level to be reachable.
	/// </summary>
	public int	onestar = 80000;
	public int	twostar = 150000;
	public int	threestar = 200000;
	
	UIButton	buttonScoreBG;
	UIButton	buttonStarOne;
	UIButton	buttonStarTwo;
	UIButton	buttonStarThree;

	UIButton	buttonBrag;

	UIButton	buttonBack;
	UIButton	buttonDebrief;

	UIText		DS36;
	UITextInstance	textScore;
	UITextInstance	textCorrect;
	UITextInstance	textCorrectPercent;
	UITextInstance	textTime;
	UITextInstance	textTimePercent;

	/// <summary>
	/// Guards doCountUp so the count sound starts once per count-up and not on every tick.
	/// </summary>
	bool	isScoreSoundPlaying;

	// Use this for initialization
	void Start () {
		instance = this;
		// Subscribes to a static event; OnDestroy removes the handler so the event does not keep
		// calling into a destroyed component.
		GlobalManager.GameOver += GameOver;

		DS36 = new UIText("DroidSans36","DroidSans36.png");

		// Two-digit scenario number, for example 2 becomes "02"; it starts every PlayerPrefs key
		// this class writes.
		scenarioNum = string.Format("{0:00}",GlobalManager.currentScenario);
		scenarioLevel = GlobalManager.scenarioLevel;
	}

	
	void OnDestroy() {
		GlobalManager.GameOver -= GameOver;
	}

	/// <summary>
	/// The order matters: the text instances must exist and finalScore must be set before
	/// countUpScore starts ticking.
	/// </summary>
	public	void GameOver() {
		SoundTrack.fadeScoreSoundTrack();
		createScorePanel();
		calculateScore();
		countUpScore();
	}

	/// <summary>
	/// Creates every widget anew each time it runs. Back and Debrief start fully transparent and
	/// fade in only after the count-up ends.
	/// </summary>
	void createScorePanel() {
		buttonScoreBG = UIButton.create(MCTGUI,"StatsBG.png", "StatsBG.png", 0, 0, 19);
		buttonScoreBG.pixelsFromTop(180);
		buttonStarOne = UIButton.create(MCTGUI,"Star_Empty.png", "Star_Empty.png", 0, 0, 19);
		buttonStarOne.pixelsFromTopLeft(200,350);
		buttonStarTwo = UIButton.create(MCTGUI,"Star_Empty.png", "Star_Empty.png", 0, 0, 19);
		buttonStarTwo.pixelsFromTopLeft(200,400);
		buttonStarThree = UIButton.create(MCTGUI,"Star_Empty.png", "Star_Empty.png", 0, 0, 19);
		buttonStarThree.pixelsFromTopLeft(200,450);
		textScore = DS36.addTextInstance(string.Empty,0,0,1,18);
		textScore.pixelsFromTopRight(200,320);
		textCorrect = DS36.addTextInstance(string.Empty,0,0,1,18);
		textCorrect.pixelsFromTopLeft(270,300);
		textCorrectPercent = DS36.addTextInstance(string.Empty,0,0,1,18);
		textCorrectPercent.pixelsFromTopRight(270,415);
		textTime = DS36.addTextInstance(string.Empty,0,0,1,18);
		textTime.pixelsFromTopLeft(345,300);
		textTimePercent = DS36.addTextInstance(string.Empty,0,0,1,18);
		textTimePercent.pixelsFromTopRight(345,415);

		buttonBack = UIButton.create(MCTGUI,"Back_Red.png","Back_Red.png", 0, 0, 18);
		buttonBack.pixelsFromTopLeft(415,310);
		buttonBack.onTouchUpInside += buttonBackPressed;
		buttonBack.touchDownSound = buttonSound;
		buttonBack.alphaTo(0.001f, 0.0f, Easing.Sinusoidal.easeInOut);

		buttonDebrief = UIButton.create(MCTGUI,"DebriefButton.png","DebriefButton.png", 0, 0, 18);
		buttonDebrief.pixelsFromTopRight(415,310);
		buttonDebrief.onTouchUpInside += buttonDebriefPressed;
		buttonDebrief.touchDownSound = buttonSound;
		buttonDebrief.alphaTo(0.001f, 0.0f, Easing.Sinusoidal.easeInOut);

	}
	
	void calculateScore() {
		int		correct = HUDManager.getHUDCorrect();
		int		timeTaken = Mathf.RoundToInt(HUDManager.getEndTime());
		int		totalCasualties = HUDManager.getHUDTotal();

		correctString = correct.ToString() + "/" + totalCasualties.ToString() + " correct";
		// Example: 8 of 10 correct gives 0.8, shown as "80".
		percentageCorrect = (float)correct / totalCasualties;
		percentageCorrectString = string.Format("{0:00}",percentageCorrect * 100);

		float	totalAllowance = totalCasualties * allowancePerCasualty;
		timeTakenString = timeTaken.ToString()+ "/" + totalAllowance.ToString() + " sec";
		// Inverse of the share of the allowance used: 300 s of a 600 s allowance gives 2.0, shown
		// as "200". A zero time makes this infinite, and the clamp turns that into 2.5.
		percentageTime = 1.0f / (timeTaken / totalAllowance);
		if (percentageTime >= 2.5f) percentageTime = 2.5f;
		percentageTimeString = string.Format("{0:00}",percentageTime * 100);

		// Continuing the example: 0.8*50000 + 2.0*100000*0.8 = 200000, which reaches threestar for
		// three stars.
		finalScore = Mathf.RoundToInt((percentageCorrect * scoreFactorCorrect) + (percentageTime * scorefactorTime * percentageCorrect));
		if (finalScore > finalScoreMax) finalScore = finalScoreMax;

		starCount = 0;
		if (finalScore >= threestar) {
			starCount = 3;
		} else if (finalScore >= twostar) {
			starCount = 2;
		} else if (finalScore >= onestar) {
			starCount = 1;
		}

		// Lifetime totals are updated on every run, whatever happens to the bests below.
		ScoreUpdater.addStars(starCount);
		ScoreUpdater.addTriaged(totalCasualties);
		ScoreUpdater.updateAccuracy(Mathf.Round(percentageCorrect * 100));
		ScoreUpdater.updateTime(Mathf.Round(percentageTime * 100));
		ScoreUpdater.addTotalScore(finalScore);

		// The best score is kept per scenario and level under the key made of the two-digit
		// scenario number, an underscore, the level and "Score". StatsManager reads only the
		// levels "01" and "02".
		int	highScore = 0;
		if (PlayerPrefs.HasKey(scenarioNum +"_" + scenarioLevel + "Score")) highScore = PlayerPrefs.GetInt(scenarioNum +"_" + scenarioLevel + "Score");
		if (finalScore > highScore) {
			PlayerPrefs.SetInt(scenarioNum +"_" + scenarioLevel + "Score",finalScore);
		}

		// A run counts as complete only with a score above zero.
		if (finalScore > 0) {
			PlayerPrefs.SetInt(scenarioNum +"_" + scenarioLevel + "_Complete",1);
		}

		int	highStar = 0;
		if (PlayerPrefs.HasKey(scenarioNum +"_" + scenarioLevel + "Stars")) highStar = PlayerPrefs.GetInt(scenarioNum +"_" + scenarioLevel + "Stars");
		if (starCount > highStar) {
			PlayerPrefs.SetInt(scenarioNum +"_" + scenarioLevel + "Stars",starCount);
		}

		int	highTime = 0;
		if (PlayerPrefs.HasKey(scenarioNum +"_" + scenarioLevel + "Time")) highTime = PlayerPrefs.GetInt(scenarioNum +"_" + scenarioLevel + "Time");
		// The best time ratio is stored as a truncated whole percentage, at most 250 because of
		// the clamp above.
		if ((percentageTime * 100) > highTime) {
			PlayerPrefs.SetInt(scenarioNum +"_" + scenarioLevel + "Time",(int)(percentageTime * 100));
		}
	}

	/// <summary>
	/// Builds the share text from the stored results and writes it to the log. The local
	/// correctString here holds the percentage and hides the field of the same name.
	/// </summary>
	void	buttonBragPressed(UIButton sender) {
		string	scoreString = string.Format("{0:#,0}",finalScore);
		string	correctString = string.Format("{0:00}",percentageCorrect*100);

		string	scenarioName = string.Empty;
		switch(GlobalManager.currentScenario) {
		case 1:
			scenarioName = "The Acadamy: Level " + scenarioLevel;
			break;

		case 2:
			scenarioName = "Avon Valley Train Wreck: Level " + scenarioLevel;
			break;

		case 3:
			scenarioName = "Virginia Bus Accident: Level " + scenarioLevel;
			break;

		case 4:
			scenarioName = "Bristol City Bombing:  Level " + scenarioLevel;
			break;
		}

		string	starsString = starCount + "stars";	
		shareMessage = "Just completed " + scenarioName + " on the awesome Mass Casualty Triage Simulator! http://mct.example #MassCasualtyTriage\nCorrect: " + correctString + "%\nScore: " + scoreString + " - " + starsString;
	Debug.Log(shareMessage);
	}

	void	buttonBackPressed(UIButton sender) {
		// Runs as a coroutine so the music can fade before the scene changes.
		StartCoroutine(finish());
	}

	/// <summary>
	/// Hides the panel while the debrief shows; debriefComplete shows it again.
	/// </summary>
	void	buttonDebriefPressed(UIButton sender) {
		scorePanelDisplay(true);
		DebriefManager.display();
	}

	public	static	void	debriefComplete() {
		instance.scorePanelDisplay(false);
	}

	/// <summary>
	/// True hides every panel widget and false shows them all; createScorePanel must have run
	/// first.
	/// </summary>
	public	void	scorePanelDisplay(bool state) {
		buttonScoreBG.hidden = state;
		buttonStarOne.hidden = state;
		buttonStarTwo.hidden = state;
		buttonStarThree.hidden = state;
		buttonBack.hidden = state;
		buttonDebrief.hidden = state;
		textScore.hidden = state;
		textCorrect.hidden = state;
		textCorrectPercent.hidden = state;
		textTime.hidden = state;
		textTimePercent.hidden = state;
	}

	IEnumerator	finish() {
		SoundTrack.stopSoundTrack();
		// Gives the 0.8-second fade started by stopSoundTrack time to finish before LoadLevel
		// replaces the scene.
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel("LoadPath");
	}

	void	countUpScore() {
		scoreCount = 0;
		// Starts after 0.1 s and repeats every 0.01 s until doCountUp cancels itself.
		InvokeRepeating("doCountUp", 0.1f, 0.01f);
	}

	void	doCountUp() {
		// Fixed step per tick: a score of 200000 takes 404 ticks. The last tick overshoots to
		// 200384, and the display is then corrected to the exact score.
		scoreCount = scoreCount + 496;
		textScore.text = string.Format("{0:#,0}",scoreCount);

		if (oneStarDisplayed == false) {
			// A star lights only when both the running count and the real score reach its
			// threshold, so stars appear in step with the count and never beyond what was earned.
			if ((scoreCount >= onestar) && (finalScore >= onestar)) {
				buttonStarOne.setSpriteImage("Star_Full.png");
				this.audio.PlayOneShot(starOneSound);
				oneStarDisplayed = true;
			}
		}

		if (twoStarDisplayed == false) {
			if ((scoreCount >= twostar) && (finalScore >= twostar)) {
				buttonStarTwo.setSpriteImage("Star_Full.png");
				this.audio.PlayOneShot(starTwoSound);
				twoStarDisplayed = true;
			}
		}

		if (threeStarDisplayed == false) {
			if ((scoreCount >= threestar) && (finalScore >= threestar)) {
				buttonStarThree.setSpriteImage("Star_Full.png");
				this.audio.PlayOneShot(starThreeSound);
				threeStarDisplayed = true;
			}
		}

		if (isScoreSoundPlaying == false) {
			ScoreCountSound.startCountSound();
			isScoreSoundPlaying = true;
		}

		// A zero score ends on the first tick. The stats and buttons appear only here, once the
		// count has finished.
		if (scoreCount >= finalScore) {
			CancelInvoke("doCountUp");
			textScore.text = string.Format("{0:#,0}",finalScore);
			ScoreCountSound.stopCountSound();
			isScoreSoundPlaying = false;
			displayScoreStats();
		}
	}

	void	displayScoreStats() {
		displayCorrect();
		displayTime();
		displayBack();
		displayDebrief();
	}

	void	displayCorrect() {
		textCorrect.text = correctString;
		textCorrectPercent.text = percentageCorrectString;
	}

	void	displayTime() {
		textTime.text = timeTakenString;
		textTimePercent.text = percentageTimeString;
	}

	void	displayBrag() {
	}

	void	displayBack() {
		buttonBack.alphaTo(1.0f, 1.0f, Easing.Sinusoidal.easeOut);
	}

	void	displayDebrief() {
		buttonDebrief.alphaTo(1.0f, 1.0f, Easing.Sinusoidal.easeOut);
	}
}
