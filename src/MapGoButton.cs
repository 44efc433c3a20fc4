/*
 * On a tap, opens the dialog scene when the selected zone and level have a dialog prefab in
 * Resources, and otherwise opens the match game scene.
 */
using UnityEngine;

public class MapGoButton : MonoBehaviour
{
	public string gameSceneName = "GameScene";
	
	void Update()
	{
		if (GetComponent<Button>().IsTapped())
		{
			//Determine if we need to show a dialog or start a match-game level.
			int levelNumber = PlayerPrefs.GetInt("Level");
			// A missing Level key reads as 0, which is treated as level 1.
			if (levelNumber == 0) {
				levelNumber = 1;
			}
			
			string zoneName = PlayerPrefs.GetString("Zone");
			string zoneNumber = Zone.ExtractNumberString(zoneName);
			
			string dialogPath = "ZoneData/" + zoneNumber + "/LevelDialog" + levelNumber;
			GameObject loadedDialog = Resources.Load(dialogPath) as GameObject;
			if (loadedDialog)
			{
				PlayerPrefs.SetString("DialogPath", dialogPath);
				SceneTransitionManager.StartFadeToNextScreen("DialogScene");
			}
			else
			{
				Debug.Log("No dialog found at [" + dialogPath + "].  Loading match game level.");
				SceneTransitionManager.StartFadeToNextScreen(gameSceneName);
			}
		}
	}
}
