/*
 * Runs the preload scene. Starting in the second FixedUpdate, a coroutine finds the loading labels
 * and the SceneLoader, then loads the loader's prefabs one step at a time, each step wrapped in
 * the activity indicator, and finally fades to nextLevelName. The labels show the current phase,
 * elapsed and per-phase wall-clock times, and item progress.
 */
using UnityEngine;
using System.Collections;

public class PreloadSceneController : MonoBehaviour
{
	public string nextLevelName = "TitleScene";
	
	private SceneLoader sceneLoader;
	private TextMesh loadingText;
	private TextMesh loadingItemText;
	private TextMesh loadingDetailsText;
	private bool hasLoaded = false;
	
	private int frameCount = 0;
	
	private float lastTimeStamp = 0;
	private float lastDelta = 0;
	
	void FixedUpdate()
	{	
		if(loadingDetailsText){
			loadingDetailsText.text = loadPhase + "\n" + GetLoadTimeString();
		}
		
		// Shows 1-based progress: with loadIndex 2 of 5 prefabs, the label reads [3/5] followed by
		// the next object's name.
		if(loadingItemText && sceneLoader && sceneLoader.loadIndex < sceneLoader.prefabList.Length){
			loadingItemText.text = "[" + (sceneLoader.loadIndex + 1) + "/" + sceneLoader.prefabList.Length + "] " + sceneLoader.nextLoadObjectName;
		}
		
		// hasLoaded makes sure the coroutine is started only once.
		if(!hasLoaded && frameCount > 0){
			hasLoaded = true;
			
			StartCoroutine("LoadCoroutine");
		}
		
		++frameCount;
	}	

	
	private float startTime = -1;
	
	private string GetLoadTimeString()
	{
		// The value -1 marks the start as unset. The first call takes the current clock reading as
		// the zero point.
		if(startTime == -1){
			startTime = totalSeconds;	
		}
		
		string seconds = (totalSeconds - startTime).ToString("N2");
		string delta = lastDelta.ToString("N2");
		
		return seconds + " - " + delta;
	}
	
	private float totalSeconds
	{
		get{
			// Seconds within the current hour: 12 min 5 s 250 ms gives 725.25.
			return (System.DateTime.Now.Minute * 60) + System.DateTime.Now.Second + (0.001f * System.DateTime.Now.Millisecond);
		}
	}
	
	private void SetDeltaTime()
	{
		float newDelta = totalSeconds - lastTimeStamp;
		
		lastTimeStamp = totalSeconds;
		lastDelta = newDelta;
	}
	
	private string loadPhase = "Starting loader";
	
	private IEnumerator UpdateLoadPhaseCoroutine(string phaseText)
	{
		SetDeltaTime();
		
		loadPhase = phaseText;
		
		Debug.Log ("PreloadSceneController - " + loadPhase + " - " + (totalSeconds - startTime).ToString("N2") + " - " + lastDelta.ToString("N2"));
		
		// Waits for a physics step, a short delay and the end of a frame, so the new phase text
		// can render before the next blocking step.
		yield return new WaitForFixedUpdate();
		
		yield return new WaitForSeconds(0.025f);
		yield return new WaitForEndOfFrame();	
	}
	
	private IEnumerator LoadCoroutine()
	{	
		yield return new WaitForEndOfFrame();
		
		// The first call sets lastTimeStamp from the clock, and the second leaves a near-zero
		// delta for the first phase.
		SetDeltaTime();
		
		SetDeltaTime();
		
		if(loadingDetailsText == null){
			GameObject foundObject = GameObject.Find("LoadingDetailsText");
			
			if(foundObject){
				loadingDetailsText = foundObject.GetComponent<TextMesh>();	
			}else{
				Debug.LogError ("PreloadSceneController: Missing loasing details text!");
			}
		}
		
		yield return StartCoroutine(UpdateLoadPhaseCoroutine("Initializing scene loader"));
		
		if(sceneLoader == null){
			sceneLoader = FindObjectOfType<SceneLoader>();
		}
		
		yield return new WaitForSeconds(0.2f);
		
		yield return StartCoroutine(UpdateLoadPhaseCoroutine("Initializing loading item text"));
		
		if(loadingItemText == null){
			GameObject foundObject = GameObject.Find("LoadingItemText");
			
			if(foundObject){
				loadingItemText = foundObject.GetComponent<TextMesh>();	
			}else{
				Debug.LogError ("PreloadSceneController: Missing loasing details text!");
			}
		}
		
		bool hasMoreObjects = true;

		// LoadNextObject returns false once every entry is loaded, which ends the loop. Without a
		// SceneLoader, the loop is skipped.
		while(sceneLoader && hasMoreObjects){
			
			yield return StartCoroutine(UpdateLoadPhaseCoroutine("Preload resource"));

			Handheld.StartActivityIndicator();
			
			hasMoreObjects = sceneLoader.LoadNextObject();
			
			Handheld.StopActivityIndicator();
		}
		
		yield return StartCoroutine(UpdateLoadPhaseCoroutine("Complete!"));
		
		SceneTransitionManager.StartFadeToNextScreen(nextLevelName);
	}
}
