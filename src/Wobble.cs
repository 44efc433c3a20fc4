/*
 * Each frame, sets every local Euler angle to rotationMagnitude times the sine of time times
 * rotationRate, replacing any other rotation.
 */
using UnityEngine;

// Applies a Sine wave to the gameobject's euler angles
public class Wobble : MonoBehaviour 
{
	public Vector3 rotationMagnitude;
	public Vector3 rotationRate;

	void Update () 
	{
		Vector3 eulerAngles = transform.localEulerAngles;
		// Rate is in radians per second: a magnitude of 10 and a rate of 2 swing ±10 degrees with
		// a period of π seconds.
		eulerAngles.x = rotationMagnitude.x * Mathf.Sin(Time.time*rotationRate.x);
		eulerAngles.y = rotationMagnitude.y * Mathf.Sin(Time.time*rotationRate.y);
		eulerAngles.z = rotationMagnitude.z * Mathf.Sin(Time.time*rotationRate.z);
		transform.localEulerAngles = eulerAngles;
	}
}
