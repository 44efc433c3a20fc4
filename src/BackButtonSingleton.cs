/*
 * Keeps one object alive across scenes so Escape returns to the previous scene, or quits on the
 * first scene loaded. Static names track the previous and current scene on each load.
 */
using UnityEngine;

public class BackButtonSingleton : MonoBehaviour
{
	static string lastLevelName;
	static string currentLevelName;
	static string titleLevelName;

	private static BackButtonSingleton instance = null;
	public static BackButtonSingleton Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		// A duplicate from a reloaded scene destroys itself before touching the names, so the
		// title name is set once.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		// Save the first one (title screen) as the title
		currentLevelName = titleLevelName = Application.loadedLevelName;

		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnLevelWasLoaded(int level)
	{
		if (currentLevelName != string.Empty)
		{
			lastLevelName = currentLevelName;
		}
		currentLevelName = Application.loadedLevelName;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Application.loadedLevelName == titleLevelName)
			{
				Application.Quit();
			}
			else
			{
				LoadWithIndicator.Load(lastLevelName);
			}
		}
	}
}
