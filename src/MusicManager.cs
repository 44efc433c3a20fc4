/*
 * Keeps one persistent music player across scenes. The first instance to wake survives and owns
 * the shared AudioSource, and later instances pass on their clip (or the title clip) and destroy
 * themselves. The static PlayMusic methods play only when the IsMusicOn preference allows, and on
 * the title scene this object's GUI texture is shown and acts as a music toggle.
 */
using UnityEngine;
using System;

public class MusicManager : MonoBehaviour
{
	public float volumeLevel = 0.50f;

	public Texture2D musicButtonTexture;
	public AudioClip titleMusic;
	private static AudioClip currentClip;

	private static MusicManager instance = null;
	private static AudioSource musicAudio;
	private static bool isAwake=  false;

	// Use this for initialization
	void Awake ()
	{
		// isAwake is static, so only the first instance takes this branch. Every later instance
		// goes to the else-if below and is destroyed.
		if (!isAwake) {
			isAwake = true;
			DontDestroyOnLoad (this);
			instance = this;
			
			if (this.audio != null) {
					musicAudio = this.audio;
					currentClip = this.audio.clip;
					musicAudio.volume = volumeLevel;
					musicAudio.loop = true;
					PlayMusic();
					
			} else {
				musicAudio = (AudioSource)this.gameObject.AddComponent ("AudioSource");
				musicAudio.volume = volumeLevel;
				musicAudio.loop = true;
			}	
		} else if(instance != this) {
			// A stored IsMusicOn of 0 means music is enabled. PlayerPrefs returns 0 for a key that
			// was never set, so music starts enabled.
			if(Application.loadedLevelName == "TitleScene" && PlayerPrefs.GetInt("IsMusicOn") == 0){
				currentClip = titleMusic;
				PlayMusic();
			}else{
				if(this.audio && this.audio.clip && this.audio.clip != currentClip){
					currentClip = this.audio.clip;
					PlayMusic();
				}
			}
			
			Destroy (this.gameObject);
			return;
		}

		if (Application.loadedLevelName == "TitleScene") {
			currentClip = titleMusic;
			if (PlayerPrefs.GetInt ("IsMusicOn") == 0) {
				PlayMusic ();
			}
		}
		
	}

	void Update ()
	{
		if(Application.loadedLevelName == "TitleScene"){
			var color = this.guiTexture.color;
			color.a = 1.0f;
			this.guiTexture.color = color;
		}else{
			var color = this.guiTexture.color;
			color.a = 0.0f;
			this.guiTexture.color = color;
		}
	
		if (Application.loadedLevelName == "TitleScene" && GetComponent<Button>().IsTapped ()) {
			bool isMusicEnabled = PlayerPrefs.GetInt("IsMusicOn") == 0;
			
			isMusicEnabled = !isMusicEnabled;
			
			// Stores the inverted flag, so enabling writes 0 and disabling writes 1.
			PlayerPrefs.SetInt("IsMusicOn", Convert.ToInt32(!isMusicEnabled));
			
			if(isMusicEnabled){
				PlayMusic ();
			}else{
				musicAudio.Stop();
			}
		}
	}

	public static void PauseMusic ()
	{
		if (instance) {
			musicAudio.Pause ();	
		}
	}

	public static void PlayMusic ()
	{
		if (instance) {
			PlayMusic (currentClip);
		}
	}

	public static void PlayMusic (AudioClip targetClip)
	{
		bool isMusicEnabled = PlayerPrefs.GetInt("IsMusicOn") == 0;
		
		if (isMusicEnabled && instance != null) {
			instance.PlayMusicPrivate (targetClip);
		}
		
		// currentClip is updated even while music is disabled, so a later PlayMusic() call plays
		// the most recently requested clip.
		currentClip = targetClip;
	}

	void PlayMusicPrivate (AudioClip targetClip)
	{
		if (instance == null) {
			return;
		}
			
		// Returns early when the requested clip is already playing, so a new scene carrying the
		// same clip does not restart it.
		if (musicAudio.clip && musicAudio.clip == targetClip && musicAudio.isPlaying) {
			return;
		}
			
		musicAudio.Stop ();
		
		musicAudio.clip = targetClip;
		musicAudio.loop = true;
		musicAudio.Play ();
		musicAudio.loop = true;		
	}
}
