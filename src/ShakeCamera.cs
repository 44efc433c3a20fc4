using UnityEngine;
using System.Collections;

// Shakes camera back and forth by transform's Y coordinate
public class ShakeCamera : MonoBehaviour
{
	bool isShaking = false;

	// Called on external scripts that wish to shake the camera
	public void DoCameraShake()
	{
		// Calls made during a shake are ignored.
		if(isShaking)
			return;

		isShaking = true;
		StartCoroutine(DoShake());
	}

	// Modifies the main camera's attached Transform to move back and forth, simulating a shake
	IEnumerator DoShake()
	{
		float currentAmount = shakeMagnitude;

		// The sign flips every step and the amount halves after each pair, so every pair cancels
		// out. After 14 steps of 0.05 s (0.7 s) the camera is back where it started.
		for(int i = 0; i < 14; i++)
		{
			currentAmount = -currentAmount;
			Camera.main.transform.position += new Vector3(0,currentAmount,0);
			yield return new WaitForSeconds(0.05f);
			if(i % 2 == 1)
				currentAmount /= 2;
		}

		isShaking = false;
	}

	public float shakeMagnitude = 1;
}
