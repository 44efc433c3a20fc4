/*
 * Keeps one persistent music AudioSource across scenes. The first instance plays its clip and
 * survives, while each later instance hands its clip and volume to the survivor and is destroyed.
 * A clip recorded through SetMusic takes precedence unless the newcomer sets ignoreSetMusic.
 */
using UnityEngine;

public class MusicSingleton : MonoBehaviour
{
	public bool ignoreSetMusic = false;
	
	private static MusicSingleton instance = null;
	
	public static MusicSingleton Instance{
		get{
			return instance;		
		}
	}
	
	private static AudioClip setMusicClip = null;
	
	// Use this for initialization
	void Awake ()
	{
		if (instance != null && instance != this) {
			
			bool hasTakenOwnClip = false;
			
			if(instance.audio.clip != this.audio.clip){
				// The newcomer's clip wins only when no SetMusic clip is recorded or when the
				// newcomer opts out. Otherwise the recorded clip is restored, or playback is
				// resumed.
				if(setMusicClip == null || ignoreSetMusic){
					instance.audio.clip = this.audio.clip;
					instance.audio.volume = this.audio.volume;
					instance.audio.Play();
					
					hasTakenOwnClip = true;
				}
			}
			
			if(!hasTakenOwnClip){
				if(setMusicClip && instance.audio.clip != setMusicClip){
					instance.audio.clip = setMusicClip;
					instance.audio.volume = this.audio.volume;
					instance.audio.Play();
				}else{
					if(!instance.audio.isPlaying){
						instance.audio.Play();
					}
				}
			}
			
			Destroy (gameObject);
		} else {
			instance = this;
			this.audio.Play();
			
			DontDestroyOnLoad (gameObject);
		}
	}
	
	public static void SetMusic(AudioClip clip){
		setMusicClip = clip;
		
		if(instance	
				&& instance.audio.clip != clip){
			instance.audio.clip = clip;
			instance.audio.Play();
		}
	}
}
