/*
 * Swings the object's rotation and scale around their Start values along per-axis sine waves.
 * Reset puts both back once Update has run.
 */
using UnityEngine;

public class Oscillate : MonoBehaviour
{
	public Vector3 oscillationAmount;
	public Vector3 oscillationRate;
	
	public Vector3 scaleAmount;
	public Vector3 scaleRate;
	
	public bool randomizeOffset = true;
	
	private Vector3 startingEulers;
	private Vector3 startingScale;
	
	private float timeOffset;
	
	private bool hasRun;
	
	void Start ()
	{
		startingEulers = transform.eulerAngles;
		startingScale = transform.localScale;
		
		if(randomizeOffset){
			// A random phase keeps oscillators with equal rates out of step. Without it, every
			// oscillator follows Time.time directly.
			timeOffset = Random.Range(0.001f, 109.999f);
		}
	}
	
	void Update ()
	{
		hasRun = true;
		
		Vector3 updatedEulers;
		float timeValue = Time.time + timeOffset;
		
		updatedEulers.x = startingEulers.x + (Mathf.Sin(timeValue * oscillationRate.x) * oscillationAmount.x);
		updatedEulers.y = startingEulers.y + (Mathf.Sin(timeValue * oscillationRate.y) * oscillationAmount.y);
		updatedEulers.z = startingEulers.z + (Mathf.Sin(timeValue * oscillationRate.z) * oscillationAmount.z);
		
		transform.eulerAngles = updatedEulers;
		
		Vector3 updatedScale;
		
		// The scale amount is relative: a start scale of 2 with an amount of 0.25 swings between
		// 1.5 and 2.5.
		updatedScale.x = startingScale.x + startingScale.x * (Mathf.Sin(timeValue * scaleRate.x) * scaleAmount.x);
		updatedScale.y = startingScale.y + startingScale.y * (Mathf.Sin(timeValue * scaleRate.y) * scaleAmount.y);
		updatedScale.z = startingScale.z + startingScale.z * (Mathf.Sin(timeValue * scaleRate.z) * scaleAmount.z);
		
		transform.localScale = updatedScale;
	}
	
	public void Reset()
	{
		// hasRun prevents writing back the zero defaults that are held before Start has recorded
		// the original values.
		if(hasRun)
		{
			transform.eulerAngles = startingEulers;
			transform.localScale = startingScale;
		}
	}
}
