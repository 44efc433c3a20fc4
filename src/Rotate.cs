/*
 * Spins the object at rotationRate degrees per second around each local axis, scaled by frame
 * time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 rotationRate;
	
	private float elapsedTime = 0.0f;
	
	void Update ()
	{
		Vector3 eulers = transform.localEulerAngles;
		
		eulers += rotationRate * Time.deltaTime;
		
		transform.localEulerAngles = eulers;
	}
}
