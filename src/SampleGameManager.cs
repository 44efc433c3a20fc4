/*
 * Runs a test level: once no overlay sequence is running, it shows the win and lose buttons, and
 * holding either one starts a coroutine. That coroutine records the result, plays the overlay
 * sequence, then fades to the map scene. A win rolls a random score and keeps the best score and
 * award seen so far in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class SampleGameManager : MonoBehaviour 
{
	private const float testScoreMax = 250.0f;

	private ButtonIn3D winButton;
	private ButtonIn3D loseButton;

	public float goldPercentage = 0.8f;
	public float silverPercentage = 0.65f;
	public float bronzePercentage = 0.5f;


	// Use this for initialization
	void Start()
	{
		GameObject button = GameObject.Find("WinButton");
		if (button)
		{
			winButton = button.GetComponent<ButtonIn3D>();
		}
		// The buttons start hidden, and Update shows them once no overlay sequence is running.
		if (winButton)
			winButton.gameObject.SetActive(false);

		button = GameObject.Find("LoseButton");
		if (button)
		{
			loseButton = button.GetComponent<ButtonIn3D>();
		}
		if (loseButton)
			loseButton.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameOverlayManager.isSequenceRunning) 
		{
			return;
		}

		if (winButton)
			winButton.gameObject.SetActive(true);
		if (loseButton)
			loseButton.gameObject.SetActive(true);

		if (winButton && winButton.IsHeld()) 
		{
			StartCoroutine(DoGameWin());
		}
		else if (loseButton && loseButton.IsHeld()) 
		{
			StartCoroutine(DoGameLose());
		}
	}

	IEnumerator DoGameWin()
	{
		int score = (int)Random.Range(0.0f, testScoreMax);
		// For example, a score of 170 gives 0.68, which meets silver (0.65) but not gold, so the
		// award is 2; below bronze, the award stays 0.
		float awardPercentage = (float)score/testScoreMax;
		int award = 0;
		if (awardPercentage >= goldPercentage) 
		{
			award = 3;
		}
		else if(awardPercentage >= silverPercentage)
		{
			award = 2;
		}
		else if(awardPercentage >= bronzePercentage)
		{
			award = 1;
		}

		int lastScore = PlayerPrefs.GetInt("LevelScore");
		int lastAward = PlayerPrefs.GetInt("LevelAward");

		string winText = string.Empty;
		// A higher score takes the message over a better award, so only one line is shown.
		if (score > lastScore) 
		{
			winText = "NEW HIGH SCORE: " + score;
		}
		else if (award > lastAward) 
		{
			winText = "NEW AWARD! ";
		}

		PlayerPrefs.SetInt("LevelClear", 1);
		// Score and award are maxed separately, so the stored pair may come from different runs.
		PlayerPrefs.SetInt("LevelScore", score > lastScore ? score : lastScore);
		PlayerPrefs.SetInt("LevelAward", award > lastAward ? award : lastAward);

		yield return StartCoroutine(GameOverlayManager.DoWinSequence(winText, award));
		SceneTransitionManager.StartFadeToNextScreen("MapScene");
	}

	IEnumerator DoGameLose()
	{
		LifeManager.DecrementLives();
		yield return StartCoroutine(GameOverlayManager.DoLoseSequence(string.Empty));
		SceneTransitionManager.StartFadeToNextScreen("MapScene");
	}
}
