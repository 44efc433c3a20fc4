/*
 * Eases the object toward targetPosition each frame. SmoothDamp treats rate as a smoothing time,
 * while Lerp closes rate × deltaTime of the remaining gap.
 */
using UnityEngine;

public class MoveTo : MonoBehaviour
{
	public Vector3 targetPosition;
	
	public float rate;
	
	public bool smooth = false;
	
	private Vector3 velocity = Vector3.zero;
	
	void Update ()
	{
		if(smooth){
			transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, rate);
		}else{
			transform.position = Vector3.Lerp(transform.position, targetPosition, rate * Time.deltaTime);
		}
	}
}
