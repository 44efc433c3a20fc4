using UnityEngine;
using System.Collections;

// Manages scene transitions and fade between scenes
// For fade effects to work, this must be attached to every scene in which you wish to use it.
public class SceneTransitionManager : MonoBehaviour
{
	/// <summary>
	/// Static so a single manager survives every scene load; later copies destroy themselves in
	/// Start.
	/// </summary>
	private static SceneTransitionManager instance = null;

	[SerializeField] public float fadeInTime = 1.0f;
	[SerializeField] public float fadeOutTime = 1.0f;
	[SerializeField] public Color fadeInColor = Color.black;
	[SerializeField] public Color fadeOutColor = Color.black;

    public GameObject loadingOverlayPrefab;
    public GameObject loadingOverlayObject;
	
	bool isSceneLoading = false;
	static bool hasInitialized = false;
	private bool needsFadeIn = false;
	private bool hasUpdated = false;
	
	// If a duplicate exists, destroy ourselves and copy fade settings to the original
	private void Start()
	{
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
            
			instance.fadeInTime = fadeInTime;
			instance.fadeInColor = fadeInColor;
			instance.fadeOutTime = fadeOutTime;	
			instance.fadeOutColor = fadeOutColor;
		}
	}

    public void Init()
    {
        // hasInitialized is static, so only the first caller becomes the instance and is kept
        // across loads.
        if (hasInitialized)
            return;

        instance = this;
        hasInitialized = true;
        DontDestroyOnLoad(instance.gameObject);

        // The overlay is created once, kept across loads and starts hidden.
        if (loadingOverlayPrefab && instance.loadingOverlayObject==null)
        {
            instance.loadingOverlayObject = Instantiate(instance.loadingOverlayPrefab) as GameObject;
            DontDestroyOnLoad(instance.loadingOverlayObject.gameObject);
            instance.loadingOverlayObject.SetActive(false);	
        }
    }
	
	// Just in case this is not used to load the scene, we ALSO fade in.
	private void OnLevelWasLoaded(int level)
	{
        // Makes this the instance if a scene was loaded directly and nothing else has initialized.
        Init(); // in case this scene was loaded without using SceneTransitionManager
		needsFadeIn = true;
		
		if(loadingOverlayObject)
		{
			loadingOverlayObject.SetActive(false);
		}
		
		// Clearing this lets StartFadeToNextScreen begin the next transition.
		isSceneLoading = false;
	}
	
	void Update()
	{
		// No fade-in happens while the loaded scene's name contains "load" in any case, so the
		// fade waits for the real target scene.
		if(!hasUpdated && needsFadeIn && !Application.loadedLevelName.ToLower().Contains("load")) {
			hasUpdated = true;
			CameraFade.StartAlphaFade(fadeInColor, true, fadeInTime);
			needsFadeIn = false;	
		}
		else if(needsFadeIn && !Application.loadedLevelName.ToLower().Contains("load")) { 
			needsFadeIn = false;
			CameraFade.StartAlphaFade(fadeInColor, true, fadeInTime);
		}
	}
	
	// Abstract for starting the loading of the next level
	// If there is a loading overlay, it is shown briefly before the load starts
	IEnumerator LoadNextLevel(string sceneName)
	{       
        if (loadingOverlayObject)
        {
            loadingOverlayObject.SetActive(true);
            // Gives the overlay a moment to show before the load starts. The zero-length fade then
            // clears the fade colour so the overlay stays visible.
            yield return new WaitForSeconds(.1f);
		    CameraFade.StartAlphaFade (Color.clear, true, 0);
        }

        LoadWithIndicator.Load(sceneName);
    }

	// Call this function to start the transition with the specifed sceneName
	public static void StartFadeToNextScreen(string sceneName)
	{
		// Creates a default manager if none exists yet, so this can be called from any scene.
		if(instance == null)
		{
			Debug.Log("SceneTransitionManager not found.   Creating default instance.");
			GameObject go = new GameObject();
			go.AddComponent<SceneTransitionManager>();
			SceneTransitionManager stm = go.GetComponent<SceneTransitionManager>();
			stm.Init();
		}
		
		// Calls made while a transition is running are ignored until the next scene finishes
		// loading.
		if(!instance.isSceneLoading)
		{
			instance.isSceneLoading = true;
			// A fade-in still pending from the last load would replace this fade-out.
			instance.needsFadeIn = false;
			CameraFade.StartAlphaFade(instance.fadeOutColor, false, instance.fadeOutTime, 0, 
				delegate() {
					// Runs on the persisting instance once the fade-out completes.
					instance.StartCoroutine(instance.LoadNextLevel(sceneName));}
			);
		}
	}
}
