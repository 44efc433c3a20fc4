/*
 * Grows the object's scale linearly from zero to its target over scaleInDuration after each Reset.
 * Halfway through a 1 s run, a target of 2 shows as 1.
 */
using UnityEngine;

public class ScaleIn : MonoBehaviour
{
	public float scaleInDuration = 1.0f;

	private Vector3 scaleTarget;
	
	private float scaleStartTime;
	
	void Start ()
	{
		scaleTarget = transform.localScale;
	}
	
	public void Reset(Vector3 scaleTarget)
	{
		// A negative x keeps the current target, so the animation can restart without changing its
		// target.
		if(scaleTarget.x >= 0){
			this.scaleTarget = scaleTarget;		
		}
		
		scaleStartTime = Time.time;
	}
	
	void Update ()
	{
		if(Time.time < scaleStartTime + scaleInDuration){
		
			float percentComplete = (Time.time - scaleStartTime) / scaleInDuration;
			
			transform.localScale = scaleTarget * percentComplete;
		}else{
			transform.localScale = scaleTarget;
		}
	}
}
