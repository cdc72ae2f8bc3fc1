/*
 * Shows per-scenario totals summed from the bests that ScoreManager stores under the level keys
 * "01" and "02". setScenario fills in the text at once. updateScenario fades the panel out and,
 * when the scenario's entry in scenarioLocked is 1, refills it and fades it back in once the
 * fade-out ends. getScenarioStats loads the sums into instance fields that both paths then format.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour {
	public	UIToolkit	MCTGUI;

	static StatsManager	instance;
	int	totalScore;
	int	totalStars;
	int	totalTime;

	UIButton	statsBG;

	UIText	DS24;
	UITextInstance	textScore;
	UITextInstance	textStars;
	UITextInstance	textTime;
	// Use this for initialization
	void Start () {
		instance = this;
		DS24 = new UIText("DroidSans24","DroidSans24.png");

		statsBG = UIButton.create(MCTGUI,"StatsBG_en.png","StatsBG_en.png",0,0,19);
		statsBG.pixelsFromTop(250);

		textScore = DS24.addTextInstance(string.Empty,0,0,1,18);
		textStars = DS24.addTextInstance(string.Empty,0,0,1,18);
		// Only the stars text has a fixed position. Score and time are centred, so they are moved
		// again whenever their text changes.
		textStars.pixelsFromTopLeft(295,505);
		textTime = DS24.addTextInstance(string.Empty,0,0,1,18);
	}

	/// <summary>
	/// Fades all widgets out over half of timing. The refill is tied to the end of the time text's
	/// fade, so it runs once the old values are invisible. scenarioLocked is indexed directly by
	/// scenarioID, so it needs more entries than the highest ID.
	/// </summary>
	public static void updateScenario(int scenarioID, float timing, int[] scenarioLocked) {
		instance.statsBG.alphaTo(timing/2,0f, Easing.Sinusoidal.easeOut);
		instance.textScore.alphaTo(timing/2,0f, Easing.Sinusoidal.easeOut);
		instance.textStars.alphaTo(timing/2,0f, Easing.Sinusoidal.easeOut);
		UIAnimation ani = instance.textTime.alphaTo(timing/2,0f, Easing.Sinusoidal.easeOut);

		// The background is hidden at once and shown again only for an entry of 1; otherwise the
		// panel stays hidden and faded.
		instance.statsBG.hidden = true;


		if (scenarioLocked[scenarioID] == 1) {
			instance.statsBG.hidden = false;
			ani.onComplete = delegate() {
				instance.changeStats(scenarioID,timing);
			};
		}
	}

	void changeStats(int scenarioID, float timing) {
		getScenarioStats(scenarioID);

		string	scoreString = "--";
		string	starsString = "--";
		string	timeString = "--";

		// A zero score total means no level has a stored best, so all three values show as
		// placeholders.
		if (instance.totalScore != 0) {
			scoreString = string.Format("{0:#,0}",instance.totalScore);
			// Out of 6: two levels at up to three stars each.
			starsString = instance.totalStars + "/6";
			timeString = instance.totalTime + "%";
		}

		instance.textScore.text = scoreString;
		// Centres the text on x 437 by moving its left edge back by half its width.
		instance.textScore.pixelsFromTopLeft(295,Mathf.RoundToInt(437 - instance.textScore.width/2));
		instance.textStars.text = starsString;
		instance.textTime.text = timeString;
		instance.textTime.pixelsFromTopLeft(295,Mathf.RoundToInt(603 - instance.textTime.width/2));

		instance.statsBG.alphaTo(timing/2,1f, Easing.Sinusoidal.easeIn);
		instance.textScore.alphaTo(timing/2,1f, Easing.Sinusoidal.easeIn);
		instance.textStars.alphaTo(timing/2,1f, Easing.Sinusoidal.easeIn);
		instance.textTime.alphaTo(timing/2,1f, Easing.Sinusoidal.easeIn);
	}

	/// <summary>
	/// Same formatting as changeStats, with no fade, for setting the panel directly.
	/// </summary>
	public static void setScenario(int scenarioID) {
		getScenarioStats(scenarioID);
		string	scoreString = "--";
		string	starsString = "--";
		string	timeString = "--";

		if (instance.totalScore != 0) {
			scoreString = string.Format("{0:#,0}",instance.totalScore);
			starsString = instance.totalStars + "/6";
			timeString = instance.totalTime + "%";
		}

		instance.textScore.text = scoreString;
		instance.textScore.pixelsFromTopLeft(295,Mathf.RoundToInt(437 - instance.textScore.width/2));
		instance.textStars.text = starsString;
		instance.textTime.text = timeString;
		instance.textTime.pixelsFromTopLeft(295,Mathf.RoundToInt(603 - instance.textTime.width/2));
	}

	static void getScenarioStats(int scenarioID) {
		string	scenarioNumber = string.Empty;
		switch (scenarioID) {
		case 1:
			scenarioNumber = "01";
			break;

		case 2:
			scenarioNumber = "02";
			break;

		case 3:
			scenarioNumber = "03";
			break;

		case 4:
			scenarioNumber = "04";
			break;
		}

		// Score and stars are plain sums of the two levels' bests.
		instance.totalScore = 0;
		if (PlayerPrefs.HasKey(scenarioNumber +"_01Score")) instance.totalScore += PlayerPrefs.GetInt(scenarioNumber +"_01Score");
		if (PlayerPrefs.HasKey(scenarioNumber +"_02Score")) instance.totalScore += PlayerPrefs.GetInt(scenarioNumber +"_02Score");

		instance.totalStars = 0;
		if (PlayerPrefs.HasKey(scenarioNumber +"_01Stars")) instance.totalStars += PlayerPrefs.GetInt(scenarioNumber +"_01Stars");
		if (PlayerPrefs.HasKey(scenarioNumber +"_02Stars")) instance.totalStars += PlayerPrefs.GetInt(scenarioNumber +"_02Stars");

		instance.totalTime = 0;
		float	nLevels = 0;
		if (PlayerPrefs.HasKey(scenarioNumber +"_01Time")) {
			instance.totalTime += PlayerPrefs.GetInt(scenarioNumber +"_01Time");
			nLevels ++;
		}
		if (PlayerPrefs.HasKey(scenarioNumber +"_02Time")) {
			instance.totalTime += PlayerPrefs.GetInt(scenarioNumber +"_02Time");
			nLevels ++;
		}
		// Time is averaged over the levels that have a stored value: 150 and 90 give 120, and a
		// single level gives its own value. With none it stays 0.
		if (nLevels > 0) instance.totalTime = Mathf.RoundToInt(instance.totalTime / nLevels);
	}
}
