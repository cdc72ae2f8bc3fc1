/*
 * Static state shared across scenes (the selected character, triage system and scenario), plus two
 * events that other code subscribes to and raises.
 */
using UnityEngine;

public static class GlobalManager {

    public delegate void GameEvent();
    public static event GameEvent GameStart;
    public static event GameEvent GameOver;
	
	public static string API_KEY = "YOUR_API_KEY";
	public static string GAME_ID = "YOUR_GAME_ID";
	public static string API_URL = "https://www.scoreoid.com/api/";
	
	public static int characterSelected = 1;
	public static int triageSelected = 1;
	public static int currentScenario = 1;
	
	public static string scenarioLevel = string.Empty;
	
	//Global Methods
	
	public static void TriggerGameStart()
	{
	    // Raising an event with no subscribers would throw a NullReferenceException, so the check
	    // skips it.
	    if (GameStart != null)
		{
	        GameStart();
		}
	}
	
	public static void TriggerGameOver()
	{
	    if (GameOver != null)
		{
	        GameOver();
		}
	}
}
