/*
 * Keeps lifetime totals across all runs in PlayerPrefs. Stars, casualties triaged and score are
 * running sums, while accuracy and time are running averages stored alongside a count of entries.
 * Each method reads the stored value, treats a missing key as zero, and writes the update back at
 * once.
 */
using UnityEngine;

public class ScoreUpdater : MonoBehaviour {
	static ScoreUpdater	instance;

	// Use this for initialization
	void Start () {
	}

	public	static	void	addStars(int newStars) {
		int	savedStars = 0;

		if (PlayerPrefs.HasKey("totalStars")) savedStars = PlayerPrefs.GetInt("totalStars");

		savedStars += newStars;
		PlayerPrefs.SetInt("totalStars",savedStars);
	}

	public	static	void	addTriaged(int newcount) {
		int	savedTriaged = 0;

		if (PlayerPrefs.HasKey("totalTriaged")) savedTriaged = PlayerPrefs.GetInt("totalTriaged");

		savedTriaged += newcount;
		PlayerPrefs.SetInt("totalTriaged",savedTriaged);
	}

	/// <summary>
	/// Rebuilds the total from the stored average: an average of 80 over 3 runs plus a new 92 gives
	/// 332/4 = 83. Only the rounded integer average is kept, so rounding error carries into later
	/// averages.
	/// </summary>
	public	static	void	updateAccuracy(float newPercentage) {
		int	currentAverage = 0;
		int	currentAverageCount = 0;
		if (PlayerPrefs.HasKey("totalAccuracy")) currentAverage = PlayerPrefs.GetInt("totalAccuracy");
		if (PlayerPrefs.HasKey("totalAccuracyCount")) currentAverageCount = PlayerPrefs.GetInt("totalAccuracyCount");

		float	currenttotal = currentAverage * currentAverageCount;
		float	newtotal = currenttotal + newPercentage;
		currentAverageCount ++;
		int	newAverage = Mathf.RoundToInt(newtotal / currentAverageCount);

		PlayerPrefs.SetInt("totalAccuracyCount",currentAverageCount);
		PlayerPrefs.SetInt("totalAccuracy",newAverage);
	}

	/// <summary>
	/// Uses the same running-average scheme as updateAccuracy, on its own pair of keys.
	/// </summary>
	public	static	void	updateTime(float newPercentage) {
		int	currentAverage = 0;
		int	currentAverageCount = 0;
		if (PlayerPrefs.HasKey("totalTime")) currentAverage = PlayerPrefs.GetInt("totalTime");
		if (PlayerPrefs.HasKey("totalTimeCount")) currentAverageCount = PlayerPrefs.GetInt("totalTimeCount");

		float	currenttotal = currentAverage * currentAverageCount;
		float	newtotal = currenttotal + newPercentage;
		currentAverageCount ++;
		int	newAverage = Mathf.RoundToInt(newtotal / currentAverageCount);

		PlayerPrefs.SetInt("totalTimeCount",currentAverageCount);
		PlayerPrefs.SetInt("totalTime",newAverage);
	}

	public	static	void	addTotalScore(int newcount) {
		int	savedTotalScore = 0;

		if (PlayerPrefs.HasKey("totalScore")) savedTotalScore = PlayerPrefs.GetInt("totalScore");

		savedTotalScore += newcount;
		PlayerPrefs.SetInt("totalScore",savedTotalScore);
	}

}
