/*
 * Tracks a limited life count for the locked edition, saving it in PlayerPrefs along with the time
 * of the last change, and refills it to 3 once 15 minutes have passed. Start restores the count
 * and registers the static instance that DecrementLives, AddLives and LifeCount all go through.
 * Each frame, Update shows the count. When the count reaches zero within the 15 minutes, Update
 * brings in the game-over overlay with a countdown and hides the go button. When the delay has
 * passed or the edition is unlocked, it slides the overlay away again.
 */
using UnityEngine;
using System;

public class LifeManager : MonoBehaviour
{
	const int StartLifeCount = 3;
	private static LifeManager instance = null;
	private TextMesh livesText;
	private GameObject delayText;
	private GameObject gameOverOverlay;
	private GameObject goButton;
	
	public static int LifeCount { get { return instance.lifeCount; } } 
	
	public class EditionMessage
	{
		private bool isUnlockedVersion = false;
		private bool isIAPAvailable = false;
	}

	private TimeSpan LifeResetDelay = new TimeSpan(0, 15, 0);
	private DateTime lifeCountTime = DateTime.MinValue;

	private int lifeCount = StartLifeCount;
	void Start()
	{
		instance = this;
		
		if (PlayerPrefs.GetInt("LifeCount") != 0)
		{
			// Saved values are the count plus one, so a saved 0 lives reads back as 1 and stays
			// distinct from the 0 that GetInt returns for a missing key; for example, a stored 3
			// gives 2 lives.
			lifeCount = PlayerPrefs.GetInt("LifeCount") - 1;
			
			//read in a pref and calculate any new lives we've gotten since the last time we checked.
			if (PlayerPrefs.GetString("LCTime") != string.Empty)
			{
				lifeCountTime = DateTime.Parse(PlayerPrefs.GetString("LCTime"));
			}
			TimeSpan elapsedTime = DateTime.Now - lifeCountTime;
			Debug.Log("Life Count Time: " + lifeCountTime.ToString() + " - Elapsed: " + elapsedTime.ToString());
			
			// With no saved time, lifeCountTime stays at DateTime.MinValue, so the elapsed span is
			// huge and the count refills to 3.
			if (elapsedTime > LifeResetDelay)
			{
				lifeCount = StartLifeCount;
			}
		}
		
		livesText = GameObject.Find("Lives Text").GetComponent<TextMesh>();
		delayText = GameObject.Find("Delay Text");
		gameOverOverlay = GameObject.Find("GameOverOverlay");
		goButton = GameObject.Find("GoButton");
		
		if (delayText)
		{
			delayText.SetActive(false);
		}
		if (gameOverOverlay)
		{
			gameOverOverlay.SetActive(false);
		}
	}

	void Update()
	{
		if (EditionManagerInterface.isUnlocked)
		{
			livesText.text = string.Empty;
		}
		else
			livesText.text = "Lives : " + lifeCount;

		if (!EditionManagerInterface.isUnlocked && lifeCount <= 0)
		{
			TimeSpan elapsedTime = (DateTime.Now - lifeCountTime);
			if (elapsedTime < LifeResetDelay)
			{
				//Bring in the game over UI and the upsell to "infinite lives"
				if (gameOverOverlay)
				{
					gameOverOverlay.SetActive(true);
					if (EditionManagerInterface.isIapInitialized)
					{
						gameOverOverlay.transform.Find("ConnectText").gameObject.SetActive(false);
						gameOverOverlay.transform.Find("ExtraLivesButton").gameObject.SetActive(true);
						gameOverOverlay.transform.Find("InfiniteLivesButton").gameObject.SetActive(true);
					}
					else
					{
						gameOverOverlay.transform.Find("ConnectText").gameObject.SetActive(true);
						gameOverOverlay.transform.Find("ExtraLivesButton").gameObject.SetActive(false);
						gameOverOverlay.transform.Find("InfiniteLivesButton").gameObject.SetActive(false);
					}
					gameOverOverlay.GetComponent<MoveTo>().targetPosition = Vector3.zero;
				}
				
				//calculate the delay and show the time to regain your lives
				if (delayText)
				{
					delayText.SetActive(true);
					// For example, 11 minutes 30 seconds elapsed leaves 3:30, which is shown as
					// 03:30.
					TimeSpan timeTillRefill = (LifeResetDelay - elapsedTime);
					delayText.guiText.text = "More lives timer: " + timeTillRefill.Minutes.ToString("D2") + ":" + timeTillRefill.Seconds.ToString("D2");
				}
				
				if (goButton)
				{
					goButton.SetActive(false);
				}
			}
			else
			{
				//Game Over!  start a new query timer and start giving lives again!
				lifeCount = StartLifeCount;
				
				if (gameOverOverlay)
				{
					gameOverOverlay.GetComponent<MoveTo>().targetPosition.y = 18f;
				}
				
				if (delayText)
				{
					delayText.SetActive(false);
				}
				if (goButton)
				{
					goButton.SetActive(true);
				}
			}
		}
		else
		{
			// This runs when the player has lives or the edition is unlocked but the overlay or
			// the timer is still showing, for example right after AddLives.
			if ((delayText && delayText.activeSelf) || (gameOverOverlay && gameOverOverlay.transform.position.y == 0))
			{
				gameOverOverlay.GetComponent<MoveTo>().targetPosition.y = 18f;
				if (delayText)
				{
					delayText.SetActive(false);
				}
				if (goButton)
				{
					goButton.SetActive(true);
				}
			}
		}
	}
	
	public static void DecrementLives()
	{
		if (instance != null)
		{
			if (instance.lifeCount > 0)
			{
				instance.lifeCount--;
			}
			
			// Each lost life restarts the 15-minute refill window, because the timestamp is
			// rewritten on every call.
			PlayerPrefs.SetInt("LifeCount", instance.lifeCount + 1);
			PlayerPrefs.SetString("LCTime", DateTime.Now.ToString());
			instance.lifeCountTime = DateTime.Now;
		}
	}
	
	public static void AddLives(int livesToAdd)
	{
		Debug.Log("Adding lives : " + livesToAdd);
		instance.lifeCount += livesToAdd;
		// Unlike DecrementLives, this leaves the saved time alone, and nothing caps the count.
		PlayerPrefs.SetInt("LifeCount", instance.lifeCount + 1);
	}
}
