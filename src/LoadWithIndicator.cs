/*
 * Shows the large handheld activity indicator while a scene loads by name. Load lazily creates one
 * persistent host that runs the loading coroutine, and OnLevelWasLoaded hides the indicator again.
 */
using UnityEngine;
using System.Collections;

public class LoadWithIndicator : MonoBehaviour
{
	private static LoadWithIndicator instance;

	public static void Load(string levelName)
	{
		if (instance == null) {
			var containerObject = new GameObject();
			containerObject.name = "LoadWithIndicatorInstance";
			containerObject.AddComponent<LoadWithIndicator>();
			instance = containerObject.GetComponent<LoadWithIndicator>();
			DontDestroyOnLoad(containerObject);
		}		
		
		instance.StartCoroutine(LoadThread(levelName));
	}
	
	static IEnumerator LoadThread(string levelName)
	{				
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();

		// Yields briefly so that starting the indicator and the blocking level load fall in
		// separate frames.
		yield return new WaitForSeconds(0.01f); 

		Application.LoadLevel(levelName);
	}
	
	void OnLevelWasLoaded(int level)
	{
		Handheld.StopActivityIndicator();
	}
}
