/*
 * Fades the splash scene in from black, then waits fadeOutTime seconds and loads NextLevelName
 * once. The load goes through a SceneTransitionManager fade-out with the activity indicator shown,
 * or goes straight to LoadWithIndicator when fadeOut is off.
 */
using UnityEngine;

// Attach this script to the Splash/Title screen 
// This script will fade to the next screen after a fixed delay
public class SplashSceneController : MonoBehaviour 
{
	public bool fadeOut = true;
	public string NextLevelName = "IntroScene";
	private bool hasFaded = false;
	private bool isRunning = false;
	private float startTime = 0f;
	private float fadeOutTime = 4.0f;
		
	void Start()
	{
		Camera.main.transparencySortMode = TransparencySortMode.Perspective;
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		CameraFade.StartAlphaFade (Color.black, true, 2.0f, 0f);
	}

	void Update ()
	{
		// The timer starts at the first Update rather than in Start.
		if (!isRunning) {
			isRunning = true;
			startTime = Time.time;		
		}						
		
		if(!hasFaded && (Time.time - startTime > fadeOutTime))
		{
            // Setting hasFaded first keeps later frames from starting a second load.
            hasFaded = true;

            if (fadeOut)
            {
                Handheld.StartActivityIndicator();
                SceneTransitionManager.StartFadeToNextScreen(NextLevelName);
            }
            else
            {
                LoadWithIndicator.Load(NextLevelName);
            }	
		}
	}
}
