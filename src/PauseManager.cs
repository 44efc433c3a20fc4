/*
 * Pauses by setting Time.timeScale to 0 and remembers the earlier scale for unpausing or
 * OnDestroy. A pause comes from the PauseButton, when isPauseButtonEnabled is set, or from
 * regaining focus. While paused, OnGUI draws a centred button that unpauses.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
	static public bool isPauseButtonEnabled = true;
	static public bool IsPaused{get;private set;}
	
	public Texture2D pauseButtonTexture;
	
	private Button pauseButton;
	
	void Start(){
		IsPaused = false;
		
		isPauseButtonEnabled = false;
	
		pauseButton = GameObject.Find("PauseButton").GetComponent<Button>();
		
		pauseButton.gameObject.SetActive(false);
	}
	
	void OnApplicationFocus(bool hasFocus)
	{
		// Pauses when focus comes back; the Time.time check skips the call made at startup.
		if(hasFocus){	
			if(Time.time > 0.0f){
				
				DoPause();
			}
		}
	}
	
	public static void DoUnpause(){
		
		if(IsPaused){
			IsPaused = false;
			Time.timeScale = gameSpeedBeforePause;
		}
	}
	
	public static void DoPause(){
		if(IsPaused == false){
			IsPaused = true;
			
			// Only a nonzero scale is remembered, so pausing while time is already stopped keeps
			// the last real speed.
			if(Time.timeScale != 0){
				gameSpeedBeforePause = Time.timeScale;
			}
			
			Time.timeScale = 0.0f;
		}
	}
	
	private static float gameSpeedBeforePause = 0.0f;

	void OnGUI()
	{
		pauseButton.gameObject.SetActive(false);
		
		if(IsPaused){
			Time.timeScale = 0.0f;
			
			// Switches every half second between the texture label and the text label. It uses
			// real time because timeScale is 0.
			if( (int)(Time.realtimeSinceStartup * 2) % 2 == 0){
				if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 128, 256, 256), pauseButtonTexture)){
					DoUnpause();
				}
			}else{
				if(GUI.Button(new Rect(Screen.width/2 - 128, Screen.height/2 - 128, 256, 256), "tap to continue")){
					DoUnpause();
				}
			}
		}else{
			if(isPauseButtonEnabled){
				pauseButton.gameObject.SetActive(true);
				
				if(pauseButton.IsTapped()){
					DoPause();
				}
			}	
		}
	}
	
	void OnDestroy()
	{
		if(Time.timeScale == 0.0f){
			Time.timeScale = gameSpeedBeforePause;
		}
	}
}
