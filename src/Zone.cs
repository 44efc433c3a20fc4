/*
 * Keeps a static, name-sorted registry of zones, each owning a name-sorted list of level buttons,
 * plus the combined bounds of the first zone and every revealed zone. Init must run first: it
 * builds the registry, finds each zone's levels and hides every zone, which also caches the
 * ZoneObjects child that Reveal later shows. Revealing or hiding a zone recomputes the bounds and
 * pushes them to MapManager's camera range. Saved 'zone-level-score-award' records are parsed back
 * into revealed zones and activated, scored buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

public class Zone : MonoBehaviour
{
	private static Zone[] zoneArray = null;
	public static Zone[] ZoneArray
	{
		get
		{
			return zoneArray;
		}
	}
	private static Bounds zoneBounds;
	public static Bounds ZoneBounds
	{
		get
		{
			return zoneBounds;
		}
	}

	private static GameObject zoneRevealParticles;
	private static GameObject zoneUnlockOverlay;
	
	private Transform levelContainer;
	private LevelButton[] levelArray;
	private GameObject zoneObjects;
	private bool isHidden = true;
	public bool IsHidden
	{
		get { return isHidden; }
	}

	//utility methods
	public static string ExtractName(string zoneData)
	{
		// Removes the zone's digits, so 'Forest3' gives 'Forest'. A name with no digits hands
		// Replace an empty string, which throws; the catch then returns an empty string.
		try
		{
			string numString = ExtractNumberString(zoneData);
			string name = zoneData.Replace(numString, string.Empty);
			return name;
		}
		catch (Exception e)
		{
			Debug.LogError("Unable to get zone name from " + zoneData + "\n" + e.StackTrace);
			return string.Empty;
		}
	}

	/// <summary>
	/// First run of digits only, or an empty string when there is none, on which Int32.Parse in
	/// ExtractNumberInt throws.
	/// </summary>
	public static string ExtractNumberString(string zoneData)
	{
		string numString = Regex.Match(zoneData, @"\d+").Value;
		return numString;
	}

	public static int ExtractNumberInt(string zoneData)
	{
		return Int32.Parse(ExtractNumberString(zoneData));
	}

	//static methods

	public static void Select(string savedZone, string savedLevel)
	{
		// Passes false to Select on the button matching both saved names, and only if it is
		// already active; a missing match selects nothing.
		foreach (Zone z in zoneArray)
		{
			foreach (LevelButton button in z.levelArray)
			{
				if (z.name == savedZone && button.name == savedLevel && button.isButtonActive)
				{
					button.Select(false);
				}
			}
		}
	}

	/// <summary>
	/// Levels sit apart from the zone, under ZoneLevels in a child named after the zone's digits,
	/// so 'Forest3' uses ZoneLevels/3. Children without a LevelButton are skipped; each found
	/// button is given this zone as parent.
	/// </summary>
	private void FindLevels()
	{
		GameObject zoneLists = GameObject.Find("ZoneLevels");
		string nameString = ExtractNumberString(name);
		levelContainer = zoneLists.transform.Find(nameString);
		if (levelContainer == null)
		{
			Debug.LogError("Zone '" + name + "' does not have 'ZoneLevels' container");
			return;
		}

		List<LevelButton> tempLevels = new List<LevelButton>();
		for (int cnt = 0; cnt < levelContainer.childCount; cnt++)
		{
			LevelButton level = levelContainer.GetChild(cnt).GetComponent<LevelButton>();
			if (level)
			{
				tempLevels.Add(level);
				level.SetParentZone(gameObject);

			}
		}
		tempLevels.Sort(CompareListByName);
		levelArray = tempLevels.ToArray();
	}

	public static void Init()
	{
		// FindObjectsOfType returns active zones in no set order, so the list is sorted by name
		// below; index 0 is then the first zone by name.
		zoneArray = FindObjectsOfType<Zone>();
		zoneRevealParticles = GameObject.Find("ZoneRevealParticles");
		zoneRevealParticles.particleSystem.Stop();

		zoneUnlockOverlay = GameObject.Find("ZoneUnlockOverlay");
		if (zoneUnlockOverlay)
		{
			zoneUnlockOverlay.SetActive(false);
		}


		List<Zone> temp = new List<Zone>(zoneArray);
		temp.Sort(CompareListByName);
		zoneArray = temp.ToArray();
		foreach (Zone z in zoneArray)
		{
			z.FindLevels();
			z.Hide();
		}
		UpdateZoneBounds();
	}

	/// <summary>
	/// Plain string order, so 'Zone10' sorts before 'Zone2'.
	/// </summary>
	private static int CompareListByName(MonoBehaviour i1, MonoBehaviour i2)
	{
		return i1.name.CompareTo(i2.name);
	}

	public void Hide()
	{
		// Also caches zoneObjects, which Reveal needs, so each zone must be hidden once before it
		// can be revealed.
		zoneObjects = transform.Find("ZoneObjects").gameObject;
		zoneObjects.SetActive(false);
		isHidden = true;
		UpdateZoneBounds();
	}
	public void Reveal(bool showEffects)
	{
		// Revealing an already visible zone does nothing, effects included.
		if (isHidden)
		{
			isHidden = false;
			zoneObjects.SetActive(true);
			UpdateZoneBounds();
			if (showEffects)
				StartCoroutine(ShowRevealParticles());
		}
	}

	public void Clear()
	{
		foreach (LevelButton level in levelArray)
		{
			if (level.isButtonActive)
				level.Deactivate();
		}
		Reveal(true);
		RevealNextLevelInZone(true);
	}

	public int levelCount
	{
		get { return levelArray.Length; }
	}
	
	public int inactiveCount
	{
		get
		{
			int count = 0;
			foreach (LevelButton level in levelArray)
			{
				if (!level.isButtonActive)
					count++;
			}
			return count;
		}
	}

	//activates button, or returns false if zone is all active
	public bool RevealNextLevelInZone(bool showEffects)
	{
		// The first inactive button in name order is activated and selected, so levels open in
		// name order.
		foreach (LevelButton level in levelArray)
		{
			if (!level.isButtonActive)
			{
				level.Activate(showEffects);
				level.Select(showEffects);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the unlock overlay by moving it to the origin, waits a second, restarts the shared
	/// particle system from time zero, and after two more seconds sends the overlay to y 18.
	/// </summary>
	private System.Collections.IEnumerator ShowRevealParticles()
	{
		if (zoneUnlockOverlay != null)
		{
			zoneUnlockOverlay.SetActive(true);
			zoneUnlockOverlay.GetComponent<MoveTo>().targetPosition = Vector3.zero;
			
			SendMessage("GameCirclePostAchievement", SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(1.0f);
		zoneRevealParticles.particleSystem.time = 0;
		zoneRevealParticles.particleSystem.Play();
		yield return new WaitForSeconds(2.0f);

		if (zoneUnlockOverlay)
		{
			zoneUnlockOverlay.GetComponent<MoveTo>().targetPosition.y = 18.0f;
		}
	}

	public Bounds GetBounds()
	{
		// A disabled collider reports empty bounds, so it is switched on just long enough to read
		// them; zone colliders are otherwise kept off.
		collider.enabled = true;
		Bounds retBounds = collider.bounds;
		collider.enabled = false;
		return retBounds;
	}

	private static void UpdateZoneBounds()
	{
		if (zoneArray == null)
			return;
		// The first zone is always included, even while hidden, so the bounds never start from
		// nothing.
		zoneArray[0].collider.enabled = true;
		zoneBounds = zoneArray[0].collider.bounds;
		zoneArray[0].collider.enabled = false;
		foreach (Zone z in zoneArray)
		{
			if (!z.isHidden)
			{
				z.collider.enabled = true;
				zoneBounds.Encapsulate(z.collider.bounds);
				z.collider.enabled = false;
			}
		}
		MapManager.instance.UpdateCameraRange();
		Debug.Log("Zone bounds update: " + zoneBounds.size.ToString());
	}

	/// <summary>
	/// Example: 'Zone2-5-300-1' reveals zone 'Zone2' without effects, activates its child level '5'
	/// and gives it score 300 and award 1. Empty entries, such as the one after a record's final
	/// newline, are ignored; fewer than four fields or a non-numeric score or award throw.
	/// </summary>
	public static void SetCompletedLevel(string record)
	{
		if (record == string.Empty)
			return;

		string[] recordData = record.Split('-');
		
		string currentZone = recordData[0];
		string currentLevel = recordData[1];
		int currentScore = Int32.Parse(recordData[2]);
		int currentAward = Int32.Parse(recordData[3]);
		foreach (Zone z in zoneArray)
		{
			if (z.name == currentZone)
			{
				z.Reveal(false);
				MapManager.instance.UpdateCameraRange();

				for (int i = 0; i < z.levelContainer.childCount; i++)
				{
					if (currentLevel == z.levelContainer.GetChild(i).name)
					{
						LevelButton levelButton = z.levelContainer.GetChild(i).GetComponent<LevelButton>();
						levelButton.Activate(false);
						levelButton.SetScore(currentScore);
						levelButton.SetAward(currentAward);
						return;
					}
				}
				Debug.LogError("SetCompletedLevel - level not found: " + currentLevel);
				return;
			}
		}
		Debug.LogError("SetCompletedLevel - Zone not found: " + currentZone);
		return;
	}

	/// <summary>
	/// Reads every child of the level container, so each must carry a LevelButton.
	/// </summary>
	public int GetTotalScore()
	{
		int totalScore = 0;
		for (int i = 0; i < levelContainer.childCount; i++)
		{
			totalScore += levelContainer.GetChild(i).GetComponent<LevelButton>().score;
		}
		return totalScore;
	}
}
