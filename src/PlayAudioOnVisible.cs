/*
 * Plays the attached audio once, after frameDelay frames have passed. With the default of 1, that
 * happens on the third Update.
 */
using UnityEngine;

public class PlayAudioOnVisible : MonoBehaviour
{
	public int frameDelay = 1;
	
	private bool hasAudioPlayed = false;
	
	private int frameCount = 0;
	
	void Update ()
	{
		if(!hasAudioPlayed && frameCount > frameDelay){
			hasAudioPlayed = true;
			
			audio.Play();
		}
		
		++frameCount;
	}
}
