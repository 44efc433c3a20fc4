/*
 * Runs one level of tapping aliens. Start reads zone and level from PlayerPrefs, deactivates
 * spawners not yet unlocked, sets difficulty through ResetLevel and pools 60 miss explosions. Each
 * frame Update refreshes the HUD. Unless a win, lose or overlay sequence is running, it then keeps
 * ActivateAlienLoop releasing aliens and checks for a win. It also damages the player for aliens
 * passing the ship and turns mouse and touch positions into hits. Zone 5 is endless: a win there
 * advances the level in place and keeps the score.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Also used in Start as the number of levels per zone when forming the overall level.
	/// </summary>
	private const int infiniteZoneNumber = 5;
	private const float testScoreMax = 250f;

	private bool isInfiniteLevel
	{
		get
		{
			return zoneNumber == infiniteZoneNumber;
		}
	}

	public Vector3 targetOffsetRange = new Vector3(20, 20, 0);

	public int maxHealth = 100;
	public int level = 1;
	public float levelsPerZone = 5;

	public float alienVelocityBase = 0.5f;
	public float alienVelocityIncrement = 0.1f;

	public float alienCountBase = 10;
	public float alienCountIncrement = 5;

	public float alienReleaseRateBase = 4f;
	public float alienReleaseRateIncrement = 1f;

	public IntroOverlaySettings[] overlaySettings;

	[System.Serializable]
	public class IntroOverlaySettings
	{
		public int overlayLevel;
		public string objectiveText;
		public GameObject highlightCharacter;
	}

	private AlienSpawn[] alienSpawns;

	public GameObject damageOverlay;
	public GameObject smallExplosionPrefab;

	private float health;
	private float missExplosionDelay = 0.01f;

	public AudioClip damageSound;

	private string zoneData;
	private int zoneNumber;

	public float goldPercentage = 0.8f;
	public float silverPercentage = 0.65f;
	public float bronzePercentage = 0.5f;

	private float alienReleaseRate;
	private int aliensToReleaseThisLevel;
	private float alienVelocityMultiplier;

	private TextMesh scoreText;
	private TextMesh alienCountText;
	private SpaceshipAB spaceship;
	private EnergyBar energyBar;
	private GameObject[] smallExplosions;

	public bool enableDebugControls = false;

	private int score;
	private int aliensDestroyedCount;
	private int explosionIndex;
	private float lastMissExplosionTime;
	private bool isLoopRunning;
	private int releasedAlienCount;

	private bool isActivating;
	private bool isSequenceRunning;

	void Start()
	{
		zoneData = PlayerPrefs.GetString("Zone");
		zoneNumber = Zone.ExtractNumberInt(zoneData);

		// Zone 3 with stored level 2 gives 2 + 2 * 5 = 12.
		level = PlayerPrefs.GetInt("Level") + (zoneNumber - 1) * infiniteZoneNumber;

		alienSpawns = FindObjectsOfType<AlienSpawn>();
		foreach (AlienSpawn alienSpawn in alienSpawns)
		{
			if (level < alienSpawn.levelToActivate)
			{
				alienSpawn.gameObject.SetActive(false);
			}
		}
		// FindObjectsOfType skips inactive objects, so the second search keeps only unlocked
		// spawners.
		alienSpawns = FindObjectsOfType<AlienSpawn>();

		ResetLevel();

		spaceship = FindObjectOfType<SpaceshipAB>();
		energyBar = FindObjectOfType<EnergyBar>();
		scoreText = GameObject.Find("ScoreText").GetComponent<TextMesh>();
		alienCountText = GameObject.Find("AlienCountText").GetComponent<TextMesh>();

		// Misses reuse these in turn, so no explosion is instantiated during play.
		smallExplosions = new GameObject[60];
		for (int i = 0; i < smallExplosions.Length; i++)
		{
			smallExplosions[i] = Instantiate(smallExplosionPrefab) as GameObject;
		}

	}

	private void ResetLevel()
	{
		if (level <= 0)
		{
			level = 1;
		}

		health = maxHealth;
		// In the endless zone the score carries across levels.
		if (!isInfiniteLevel)
		{
			score = 0;
		}

		aliensDestroyedCount = 0;

		// With the defaults at level 3: velocity 0.5 + 0.3 = 0.8, 10 + 15 = 25 aliens, and a
		// release every 4 / (1 + 3) = 1 second.
		alienVelocityMultiplier = alienVelocityBase + level * alienVelocityIncrement;

		aliensToReleaseThisLevel = (int)(alienCountBase + level * alienCountIncrement);

		alienReleaseRate = alienReleaseRateBase / (1 + level * alienReleaseRateIncrement);

		foreach (AlienSpawn alienSpawn in alienSpawns)
		{
			alienSpawn.Reset();
		}

		releasedAlienCount = 0;

		// The level's place in its zone, 1 to levelsPerZone: with 5, level 10 shows as "Level 5".
		string title = Zone.ExtractName(zoneData) + " - Level " + ((level - 1) % levelsPerZone + 1);
		string description = "Tap to destroy " + aliensToReleaseThisLevel + " aliens!";
		GameObject highlightCharacter = null;
		for (int i = 0; i < overlaySettings.Length; i++)
		{
			if (overlaySettings[i].overlayLevel == level)
			{
				description = overlaySettings[i].objectiveText;
				highlightCharacter = Instantiate(overlaySettings[i].highlightCharacter) as GameObject;
			}
		}
		GameOverlayManager.SetIntroOverlayAttributes(title, description, null, highlightCharacter);
	}

	void UpdateDebugControls()
	{
		if (!enableDebugControls)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.A))
		{
			level++;
			ResetLevel();
		}

		if (Input.GetKeyDown(KeyCode.W))
		{
			StartCoroutine(DoGameWin());
		}
	}

	private int GetActiveAlienCount()
	{
		int count = 0;
		foreach (AlienSpawn alienSpawn in alienSpawns)
		{
			count += alienSpawn.activeCount;
		}
		return count;
	}

	public void ApplyDamage(float damageAmount)
	{
		health -= damageAmount;

		spaceship.FlashDamage();
		AudioSource.PlayClipAtPoint(damageSound, spaceship.transform.position);

		// Only one lose sequence runs, however many hits come at zero or below health.
		if (health <= 0 && !isSequenceRunning)
		{
			StartCoroutine(DoGameLose());
		}
	}

	private void CheckForAlienCollisionWithPlayer()
	{
		foreach (AlienSpawn alienSpawn in alienSpawns)
		{
			for (int i = 0; i < alienSpawn.transform.childCount; i++)
			{
				Alien childAlien = alienSpawn.transform.GetChild(i).gameObject.GetComponent<Alien>();
				if (!childAlien)
				{
					Debug.LogError("Spawn " + alienSpawn.name + " child " + i + " [" + alienSpawn.transform.GetChild(i).name + "] does not have Alien component!");
				}
				else if (childAlien.gameObject.activeSelf && spaceship)
				{
					// An unhit alien whose z has passed the ship's is reset and its damage
					// applied; children lacking Alien only log an error.
					if (childAlien.transform.position.z < spaceship.transform.position.z && !childAlien.isHit)
					{
						childAlien.Reset();
						ApplyDamage(childAlien.damageAmount);
					}
				}
			}
		}
	}

	void Update()
	{
		UpdateDebugControls();

		// Health is a float, so this divides in floating point, giving 0 to 1 while health is
		// between zero and maximum.
		energyBar.percentageToDraw = health / maxHealth;
		scoreText.text = "Score : " + score;
		alienCountText.text = Zone.ExtractName(zoneData) + " - Level " + level + "\nAliens [" + aliensDestroyedCount + "/" + aliensToReleaseThisLevel + "]";

		// Pause while a sequence is running so the player sees the overlay graphics
		if (isSequenceRunning || GameOverlayManager.isSequenceRunning)
		{
			return;
		}

		if (!isLoopRunning)
		{
			StartCoroutine(ActivateAlienLoop());
		}

		// If we got here we aren't performing the overlay sequence and there is game to be played
		if (GetActiveAlienCount() == 0 && releasedAlienCount == aliensToReleaseThisLevel)
		{
			StartCoroutine(DoGameWin());
			return;
		}

		CheckForAlienCollisionWithPlayer();

		if (Input.mousePresent)
		{
			CheckInputForHit(Input.mousePosition);
		}

		for (int i = 0; i < Input.touchCount; i++)
		{
			CheckInputForHit(Input.touches[i].position);
		}
	}

	private void CheckInputForHit(Vector3 inputPosition)
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(inputPosition);
		// The radius-2 sphere lets near misses still hit. Friendly aliens cost health instead of
		// scoring, and every hit alien explodes.
		if (Physics.SphereCast(ray, 2f, out hit))
		{
			Alien alien = hit.collider.gameObject.GetComponent<Alien>();
			if (alien)
			{
				if (alien.isFriendly)
				{
					ApplyDamage(alien.damageAmount);
				}
				else
				{
					aliensDestroyedCount++;
					score += alien.scoreValue;
				}
				alien.DoExplode();
			}
		}
		else
		{
			// Miss explosions are spaced at least 0.01 s apart and placed 240 units in front of
			// the camera. The index wraps over the pool, reusing the oldest.
			if (Time.time > lastMissExplosionTime + missExplosionDelay)
			{
				lastMissExplosionTime = Time.time;
				Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(inputPosition.x, inputPosition.y, 240));
				GameObject smallExplosion = smallExplosions[explosionIndex % smallExplosions.Length];
				if (smallExplosion == null)
				{
					DebugEx.LogError("Small explosion missing: " + explosionIndex + ":" + smallExplosions.Length + ":" + explosionIndex % smallExplosions.Length + ":" + smallExplosions[explosionIndex % smallExplosions.Length]);
				}
				else
				{
					smallExplosion.transform.position = worldPosition;
					Fade[] fades = smallExplosion.GetComponents<Fade>();
					foreach (Fade aFade in fades)
					{
						aFade.Reset();
					}
					smallExplosion.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
					smallExplosion.transform.position += new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f));
					float scaleValue = Random.Range(5f, 20f);
					smallExplosion.GetComponent<ScaleIn>().Reset(new Vector3(scaleValue, scaleValue, scaleValue));
					explosionIndex++;
				}
			}
		}
	}

	IEnumerator ActivateAlienLoop()
	{
		if (!isLoopRunning)
		{
			isLoopRunning = true;

			while (releasedAlienCount < aliensToReleaseThisLevel)
			{
				if (Time.timeScale == 0)
				{
					yield return new WaitForFixedUpdate();
					continue;
				}

				// This loop does not wait for the activation. releasedAlienCount rises only when
				// that coroutine finishes, and a start while one is still running returns at once.
				StartCoroutine(ActivateNextAlien());
				if (releasedAlienCount < aliensToReleaseThisLevel)
				{
					// WaitForSeconds counts scaled time, so the wait follows the game speed; at zero
					// the loop above waits on fixed updates instead.
					yield return new WaitForSeconds(alienReleaseRate);
				}
			}

			isLoopRunning = false;
		}
	}

	IEnumerator ActivateNextAlien()
	{
		if (!isActivating)
		{
			isActivating = true;

			float randomizedVelocity = Random.Range(alienVelocityMultiplier * 0.75f, alienVelocityMultiplier);

			bool hasActivated = false;
			int runCount = 0;
			// Tries up to 100 random spawners, one per frame; the alien is counted as released
			// even if all fail, so the level can still end.
			while (!hasActivated && runCount < 100)
			{
				hasActivated = alienSpawns[Random.Range(0, alienSpawns.Length)].AttemptActivation(randomizedVelocity, targetOffsetRange);
				runCount++;
				yield return null;
			}

			releasedAlienCount++;

			if (runCount >= 100)
			{
				Debug.LogError("ERROR: ActivateNextAlien never found alien spawn to activate");
				yield return new WaitForSeconds(1);
			}

			isActivating = false;
		}
	}

	private void RecordScoreAndAwards(ref string winText, out int award)
	{
		// Record Level Clear
		int remainingAliens = aliensToReleaseThisLevel - aliensDestroyedCount;

		award = 0;

		// Three points for none missed, 2 for up to 3, 1 for up to 5, else 0; 25 scheduled with 22
		// destroyed leaves 3 and earns 2.
		if (remainingAliens == 0)
		{
			award = 3;
		}
		else if (remainingAliens <= 3)
		{
			award = 2;
		}
		else if (remainingAliens <= 5)
		{
			award = 1;
		}

		int previousScore = PlayerPrefs.GetInt("LevelScore");
		int previousAward = PlayerPrefs.GetInt("LevelAward");

		if (score > previousScore)
		{
			winText += "\nNEW HIGH SCORE: " + score;
		}

		if (award > previousAward)
		{
			winText += "\nNEW AWARD! ";
		}

		PlayerPrefs.SetInt("LevelClear", 1);
		// Saved score and award are kept as maxima, so a worse run never lowers them.
		PlayerPrefs.SetInt("LevelScore", (score > previousScore) ? score : previousScore);
		PlayerPrefs.SetInt("LevelAward", (award > previousAward) ? award : previousAward);
	}

	IEnumerator DoGameWin()
	{
		isSequenceRunning = true;

		// Update win text for child object
		string winText = "Level Completed!";

		int award;
		RecordScoreAndAwards(ref winText, out award);

		// Waits for the overlay to finish before advancing or leaving the scene.
		yield return StartCoroutine(GameOverlayManager.DoWinSequence(winText, award));

		if (isInfiniteLevel)
		{
			level++;
			ResetLevel();
			GameOverlayManager.ShowIntroOverlay();
			// We are 'active' once again.
			isSequenceRunning = false;
		}
		else
		{
			SceneTransitionManager.StartFadeToNextScreen("MapScene");
		}
	}

	IEnumerator DoGameLose()
	{
		isSequenceRunning = true;

		LifeManager.DecrementLives();

		string winText = string.Empty;
		int award = 0;

		// In infinite mode we record a score...
		if (isInfiniteLevel)
		{
			winText = string.Empty;
			// In endless play a loss still saves the best score and shows any text appended, but
			// the computed award is discarded.
			RecordScoreAndAwards(ref winText, out award);
			award = 0;
		}

		yield return StartCoroutine(GameOverlayManager.DoLoseSequence(winText));

		SceneTransitionManager.StartFadeToNextScreen("MapScene");
	}

	private float timeScale;

	public void ExitConfirmationExitScene()
	{
		// Both exit choices restore the speed saved by ExitConfirmationShow.
		Time.timeScale = timeScale;
	}

	public void ExitConfirmationResume()
	{
		Time.timeScale = timeScale;
	}

	public void ExitConfirmationShow()
	{
		// Saves the speed so either exit choice can restore it; a second show keeps the saved one.
		if (Time.timeScale != 0)
			timeScale = Time.timeScale;
		Time.timeScale = 0;
	}
}
