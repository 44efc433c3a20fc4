using UnityEngine;

/*
 * GameBackgroundLoader
 * This script looks at the current Zone selection and loads the background for that zone.
 */
public class GameBackgroundLoader : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Holds the name of the selected zone, such as "Zone1", written by LevelButton.Select.
		string zone = PlayerPrefs.GetString("Zone");
		//Grab the number from the string "Zone1"
		string zoneNumber = Zone.ExtractNumberString(zone);
		
		//Load the prefab for the zone we are trying to load and instantiate it
		LoadZoneBackground(zoneNumber);
	}

	public static void LoadZoneBackground(string zoneNumber)
	{
		// With zone number "1" the path is "ZoneData/1/ZoneBackgroundPrefab".
		string loadBackgroundString = "ZoneData/" + zoneNumber + "/ZoneBackgroundPrefab";
		GameObject background = Resources.Load(loadBackgroundString) as GameObject;
		if (background) {
			Instantiate(background);
		}
		else {
			Debug.LogError("LoadZoneBackground could not find " + loadBackgroundString);
		}
	}
}
