/*
 * Drives the level-select map: on start it finds the zones, turns a just-finished level into a
 * stored record, replays every saved completion record into the zones, and reveals the next
 * unplayed level. Records live in PlayerPrefs under LevelRecordsKey as newline-separated
 * 'zone-level-score-award' strings, which Zone.SetCompletedLevel parses back. Awake must set
 * instance before Start calls Zone.Init, because every zone bounds change calls back into
 * instance.UpdateCameraRange to fit the camera's slide limits. The static helpers aim the camera
 * and name the zone under it from the camera's pitch and height.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
	private const string LevelRecordsKey = "LevelRecords";
	public static MapManager instance;
	private TextMesh zoneNameText;
	private TextMesh totalScoreText;
	public bool debugKeysEnabled;
	public float zOffset = -10;
	public bool DoWinSequenceOnLastLevel = true;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		Camera.main.transparencySortMode = TransparencySortMode.CustomAxis;

		GameObject obj = GameObject.Find("Zone Name Text");
		if (obj)
			zoneNameText = obj.GetComponent<TextMesh>();

		obj = GameObject.Find("Total Score Text");
		if (obj)
			totalScoreText = obj.GetComponent<TextMesh>();

		Zone.Init();
		Camera.main.transparencySortMode = TransparencySortMode.CustomAxis;
		// The first zone in name order is always shown, even before any record exists.
		Zone.ZoneArray[0].Reveal(false);

		UpdateCompletedLevels();
	}

	/// <summary>
	/// Order matters: the new record must be stored before LoadCompletedLevels replays all records,
	/// and levels must be activated before RevealNextLevel counts inactive ones; the saved
	/// selection is applied last so it overrides the selection RevealNextLevelInZone makes.
	/// </summary>
	private void UpdateCompletedLevels()
	{
		bool newLevelCompleted = false;
		// LevelClear set to 1, as MarkSelectedLevelComplete does, means a result waits in the
		// Zone, Level, LevelScore and LevelAward keys; it is reset to 0 below so reloading the map
		// does not record it again.
		if (PlayerPrefs.GetInt("LevelClear") == 1)
		{
			newLevelCompleted = true;

			string completedZone;
			string completedLevel;
			int completedScore;
			int completedAward;
			completedZone = PlayerPrefs.GetString("Zone");
			completedLevel = PlayerPrefs.GetInt("Level").ToString();
			completedScore = PlayerPrefs.GetInt("LevelScore");
			completedAward = PlayerPrefs.GetInt("LevelAward");
			RecordCompletedLevel(completedZone, completedLevel, completedScore, completedAward);
			PlayerPrefs.SetInt("LevelClear", 0);
		}
		LoadCompletedLevels();
		// Reveal effects play only when this visit brought a new completion.
		RevealNextLevel(newLevelCompleted);

		SelectSavedLevel();
	}

	private void SelectSavedLevel()
	{
		string savedZone = PlayerPrefs.GetString("SelectedZone");
		string savedLevel = PlayerPrefs.GetString("SelectedLevel");
		Zone.Select(savedZone, savedLevel);
	}

	/// <summary>
	/// Replaces the record whose zone and level fields match, else appends one. For zone 'Zone2',
	/// level '5', score 300, award 1 the record is 'Zone2-5-300-1'. Fields are split on '-' and
	/// records on newline, so zone and level names must contain neither.
	/// </summary>
	private static void RecordCompletedLevel(string completedZone, string completedLevel, int completedScore, int completedAward)
	{
		string newLevelRecord = completedZone + "-" + completedLevel + "-" + completedScore + "-" + completedAward + '\n';
		string fullRecordString = PlayerPrefs.GetString(LevelRecordsKey);
		string[] recordStringArray = fullRecordString.Split('\n');
		for (int i = 0; i < recordStringArray.Length; i++)
		{
			string[] recordData = recordStringArray[i].Split('-');
			if (recordData[0] == completedZone && recordData[1] == completedLevel)
			{
				Debug.Log("RecordCompletedLevel: replacing data for existing level : " + completedZone + ":" + completedLevel);
				// The split drops the newline separators, so the record goes back in without its
				// trailing newline and Join restores the separators.
				recordStringArray[i] = newLevelRecord.TrimEnd('\n');
				PlayerPrefs.SetString(LevelRecordsKey, string.Join("\n", recordStringArray));
				return;
			}
		}

		Debug.Log("RecordCompletedLevel: new level: " + newLevelRecord);
		// Appended records end in a newline, so the stored string splits into a trailing empty
		// entry.
		fullRecordString += newLevelRecord;
		PlayerPrefs.SetString(LevelRecordsKey, fullRecordString);
	}

	private void LoadCompletedLevels()
	{
		string fullRecordString = PlayerPrefs.GetString(LevelRecordsKey);
		if (fullRecordString == string.Empty)
			return;

		string[] recordStringArray = fullRecordString.Split('\n');
		foreach (string record in recordStringArray)
		{
			record.Replace("\n", string.Empty);
			Debug.Log("Completed level record found: " + record);
			// The trailing empty entry is ignored inside SetCompletedLevel.
			Zone.SetCompletedLevel(record);
		}

		if (totalScoreText)
		{
			totalScoreText.text = "Score : " + GetTotalScore();
		}
	}

	/// <summary>
	/// Sums every zone's level scores; Zone.Init must have run so ZoneArray is set.
	/// </summary>
	public static int GetTotalScore()
	{
		int totalScore = 0;
		foreach (Zone z in Zone.ZoneArray)
		{
			totalScore += z.GetTotalScore();
		}
		return totalScore;
	}

	/// <summary>
	/// Debug path: sets the flag and reruns the whole update, which re-reads whatever Zone, Level
	/// and score keys were last stored.
	/// </summary>
	private void MarkSelectedLevelComplete()
	{
		PlayerPrefs.SetInt("LevelClear", 1);
		UpdateCompletedLevels();
	}

	private void DoGameWinSequence()
	{
		// HasWon makes the win dialog play once; the W debug key clears it to play it again.
		if (PlayerPrefs.GetInt("HasWon") != 1)
		{
			PlayerPrefs.SetInt("HasWon", 1);
			PlayerPrefs.SetString("DialogPath", "WinDialog");
			SceneTransitionManager.StartFadeToNextScreen("DialogScene");
		}
	}
	
	/// <summary>
	/// Zones are scanned in name order, and a zone counts as done only when none of its levels is
	/// inactive. Example: with zone 1 fully active and zone 2 untouched, zoneCounter stops at 1;
	/// zone 2 is hidden with every level inactive, so it is revealed and its first level activated
	/// and selected.
	/// </summary>
	private void RevealNextLevel(bool showEffects)
	{
		int zoneCounter;
		for (zoneCounter = 0; zoneCounter < Zone.ZoneArray.Length; zoneCounter++)
		{
			if (Zone.ZoneArray[zoneCounter].inactiveCount > 0)
				break;
		}

		if (zoneCounter >= Zone.ZoneArray.Length)
		{
			//no more levels to reveal!
			if (DoWinSequenceOnLastLevel)
			{
				DoGameWinSequence();
			}
			return;
		}

		// A zone is revealed only when none of its levels is open yet and it is still hidden;
		// otherwise the next level opens inside an already visible zone.
		if (Zone.ZoneArray[zoneCounter].inactiveCount == Zone.ZoneArray[zoneCounter].levelCount
			&& Zone.ZoneArray[zoneCounter].IsHidden)
		{
			RevealNewZone(zoneCounter, showEffects);
		}

		//start of next zone or middle of a zone, just reveal next active
		if (!Zone.ZoneArray[zoneCounter].RevealNextLevelInZone(showEffects))
		{
			Debug.LogError("RevealNextLevel: zone indicated inactive but unable to reveal next level in zone!");
		}
	}

	private void ResetSelectedZone()
	{
		Debug.LogError("ResetSelectedZone not implemented");
	}
	

	/// <summary>
	/// Debug keys act only when debugKeysEnabled is set; the zone label below runs every frame and
	/// needs LevelButton.selectedLevelButton to be set.
	/// </summary>
	void Update()
	{
		if (debugKeysEnabled)
		{
			if (Input.GetKeyDown(KeyCode.W))
			{
				PlayerPrefs.SetInt("HasWon", 0);
				DoGameWinSequence();
			}
			
			
			if (Input.GetKeyDown(KeyCode.L))
			{
				LifeManager.DecrementLives();
			}
			
			if (Input.GetKeyDown(KeyCode.Q))
			{
				MarkSelectedLevelComplete();
			}
			
			if (Input.GetKeyDown(KeyCode.X))
			{
				ResetSelectedZone();
			}
			
			if (Input.GetKeyDown(KeyCode.C))
			{
				// C wipes all records and the win flag, then reloads this scene so Start rebuilds
				// the map from empty data.
				PlayerPrefs.SetString(LevelRecordsKey, string.Empty);
				PlayerPrefs.SetInt("HasWon", 0);
				SceneTransitionManager.StartFadeToNextScreen(Application.loadedLevelName);
			}
			
			if (Input.GetKeyDown(KeyCode.A))
			{
				// A writes a record straight to PlayerPrefs with score 100 and award 0 without
				// activating the button in memory, then reveals the next level from the current
				// in-memory state.
				RecordCompletedLevel(LevelButton.selectedLevelButton.GetComponent<LevelButton>().parentZone.name,
				                     LevelButton.selectedLevelButton.name, 100, 0);
				RevealNextLevel(true);
			}
			
			if (Input.GetKeyDown(KeyCode.Z))
			{
				// RevealNewZone takes a position in the name-sorted ZoneArray. Zone n sits at
				// position n - 1, so the digits of the zone name give the next zone's position.
				int zoneNum = Zone.ExtractNumberInt(LevelButton.selectedLevelButton.GetComponent<LevelButton>().parentZone.name);
				RevealNewZone(zoneNum, true);
			}
		}

		if (zoneNameText)
			zoneNameText.text = Zone.ExtractName(LevelButton.selectedLevelButton.GetComponent<LevelButton>().parentZone.name);
	}
	
	/// <summary>
	/// Out-of-range indexes are logged and ignored; Zone.Reveal updates the bounds, and the camera
	/// range is refreshed again here.
	/// </summary>
	private void RevealNewZone(int targetZone, bool showEffects)
	{
		if (targetZone >= Zone.ZoneArray.Length)
		{
			Debug.LogError("MapManager: attempt to reveal zones when all are revealed!");
			return;
		}

		Zone.ZoneArray[targetZone].Reveal(showEffects);
		
		UpdateCameraRange();
	}
	
	/// <summary>
	/// Copies the combined bounds of revealed zones into the camera's TouchSlide limits, shifting z
	/// by zOffset. Example: bounds z from 0 to 40 with zOffset -10 give a camera z range of -10 to
	/// 30; x is copied unchanged and y is left alone.
	/// </summary>
	public void UpdateCameraRange()
	{
		TouchSlide ts = Camera.main.gameObject.GetComponent<TouchSlide>();
		ts.min.x = Zone.ZoneBounds.min.x;
		ts.min.z = Zone.ZoneBounds.min.z + zOffset;
		
		ts.max.x = Zone.ZoneBounds.max.x;
		ts.max.z = Zone.ZoneBounds.max.z + zOffset;
	}
	
	/// <summary>
	/// Moves the camera's position forward by the pitch offset to the point it looks at, then tests
	/// it against each zone's bounds with y set to that zone's centre, so only x and z decide. The
	/// first match in name order is returned as its digit-free name plus ' Zone'; no match gives an
	/// empty string.
	/// </summary>
	public static string GetVisibleZoneName()
	{
		
		float offset = GetCameraOffsetAtHeight(Camera.main.transform.position.y);
		Vector3 pos = Camera.main.transform.position;
		pos.z -= offset;
		foreach (Zone z in Zone.ZoneArray)
		{
			pos.y = z.GetBounds().center.y;
			if (z.GetBounds().Contains(pos))
			{
				return Zone.ExtractName(z.name) + " Zone";
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Sets MoveTo's target so that, from height y, the camera looks at position: x is kept, y
	/// becomes the height and z is pulled back by the pitch offset. Enabling MoveTo starts the
	/// move; PinchZoom disables it again on any zoom.
	/// </summary>
	public static void AimCameraAtPosition(Vector3 position, bool useYAsCameraHeight = false)
	{
		float y;
		if (useYAsCameraHeight)
			y = position.y;
		else
			y = Camera.main.transform.position.y;
		
		float offset = GetCameraOffsetAtHeight(y);
		MoveTo mt = Camera.main.gameObject.GetComponent<MoveTo>();
		mt.targetPosition = position;
		mt.targetPosition.y = y;
		mt.targetPosition.z = position.z + offset;
		mt.enabled = true;
	}
	
	/// <summary>
	/// Returns minus the horizontal distance at which a ray tilted down by the camera's pitch from
	/// this height reaches height zero. Example: pitch 60 degrees gives angle 30, tan 30 is about
	/// 0.577, so height 10 yields about -5.77.
	/// </summary>
	private static float GetCameraOffsetAtHeight(float height)
	{
		float angle = 90f - Camera.main.transform.eulerAngles.x;
		return -(Mathf.Tan(angle * Mathf.Deg2Rad) * height);
	}



	//This is used when the ExitConfirmation widget wants to exit this scene
	public void ExitConfirmationExitScene()
	{
		SceneTransitionManager.StartFadeToNextScreen("TitleScene");
	}

	//This is used when the ExitConfirmation widget wants to pause the game scene; for this game, we don't care
	public void ExitConfirmationResume()
	{

	}

	//This is used when the ExitConfirmation widget wants to show the box; for this game, we don't care
	public void ExitConfirmationShow()
	{

	}
}
