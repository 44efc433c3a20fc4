/*
 * Makes this object and, if flashChildren is set, its direct children blink by cycling each
 * renderer's material alpha over a two-second period. Each frame Update passes every target to
 * FlashGameObject. FlashGameObject hides the target with zero alpha when a proximity check fails.
 * Otherwise it sets alpha from the current point in the cycle.
 */
using UnityEngine;

public class Activate : MonoBehaviour 
{
	private float offset;
	public float proximity;
	public GameObject objectContainingCollider;
	public GameObject proximityTrigger;
	public bool softFade = true;
	public bool flashChildren = true;

	void Start() 
	{
		// The start time is added, not subtracted, so the phase differs per instance; started at
		// 0.3 s, at 1.0 s timeIndex is 1300.
		offset = Time.time;
	}
	
	void Update() 
	{
		FlashGameObject(gameObject);

		if (flashChildren)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				FlashGameObject(transform.GetChild(i).gameObject);
			}
		}
	}

	void OnDestroy()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			TextMesh textMesh = transform.GetChild(i).gameObject.GetComponent<TextMesh>();
			if (textMesh)
				textMesh.text = "DESTROYED!";
			transform.GetChild(i).gameObject.SetActive(false);
			if (transform.GetChild(i).gameObject.renderer)
				transform.GetChild(i).gameObject.renderer.enabled = false;
			Destroy(transform.GetChild(i).gameObject);
			Destroy(transform.GetChild(i));
			Destroy(transform.GetChild(i).renderer);
		}
	}

	private void FlashGameObject(GameObject targetObject)
	{
		//first, ensure that if this object has a collider, we are within the proximity trigger's collider
		if (objectContainingCollider)
		{
			if (proximityTrigger)
			{
				// Each collider is treated as a sphere whose radius reaches from its bounds centre
				// to its bounds point nearest the other. Centres further apart than the two radii
				// summed count as outside.
				Vector3 closestPointA = objectContainingCollider.collider.ClosestPointOnBounds(proximityTrigger.collider.bounds.center);
				Vector3 closestPointB = proximityTrigger.collider.ClosestPointOnBounds(closestPointA);
				float bProximityRadius = Vector3.Distance(proximityTrigger.collider.bounds.center, closestPointB);
				float aProximityRadius = Vector3.Distance(objectContainingCollider.collider.bounds.center, closestPointA);
				if (Vector3.Distance(objectContainingCollider.collider.bounds.center, proximityTrigger.collider.bounds.center) > bProximityRadius + aProximityRadius)
				{
					//we are outside the proximity trigger, don't draw anything
					Color color = targetObject.renderer.material.color;
					color.a = 0;
					targetObject.renderer.material.color = color;
					return;
				}
			}
		}
		else if (proximity > 0 && proximityTrigger && Mathf.Abs(Vector3.Distance(transform.position, proximityTrigger.transform.position)) > proximity)
		{
			// Reached only without a collider object: a positive proximity hides the target when
			// the trigger lies further away than proximity.
			Color color = targetObject.renderer.material.color;
			color.a = 0;
			targetObject.renderer.material.color = color;
			return;
		}

		// Gives 0 to 2000 ms; with softFade, 400 yields alpha 0.4 rising and 1500 yields 0.5
		// falling, while without it the first half is opaque and the second clear.
		float timeIndex = ((Time.time * 1000) + (offset * 1000)) % 2000;
		if (timeIndex > 1000)
		{
			if (targetObject.renderer)
			{
				Color color = targetObject.renderer.material.color;
				if (softFade)
				{
					color.a = (2000 - timeIndex) / 1000;
				}
				else
				{
					color.a = 0;
				}
				targetObject.renderer.material.color = color;
			}
		}
		else if (targetObject.renderer)
		{
			Color color = targetObject.renderer.material.color;
			if (softFade)
			{
				color.a = timeIndex / 1000;
			}
			else
			{
				color.a = 1;
			}
			targetObject.renderer.material.color = color;
		}
	}
}
