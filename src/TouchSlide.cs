/*
 * Slides this object from one-finger drags or left-mouse drags, turning screen movement into world
 * movement scaled by slideRate and clamped to min and max. A drag disables any MoveTo on the same
 * object, and two or more touches reset the drag state.
 */
using UnityEngine;

public class TouchSlide : MonoBehaviour
{
	public enum SlideXMapping
	{
		x,
		y,
		z,
	}
	
	public enum SlideYMapping
	{
		x,
		y,
		z,
	}
	
	public SlideXMapping slideXMapping;
	public SlideYMapping slideYMapping = SlideYMapping.z;
	
	public Vector3 min = new Vector3(-10, -10, -100);
	public Vector3 max = new Vector3(10, 10, 100);
	public float slideRate = 60.0f;
	
	Vector3 lastMousePosition = new Vector3(-1, -1, -1);
	bool hasStarted = false;

	void Update ()
	{
		if(Input.touchCount > 1)
		{
			hasStarted = false;
		}
		else
		if(Input.touchCount == 1)
		{
			// The first frame of a touch only arms the drag; movement is applied from the second
			// frame on.
			if(hasStarted == false)
			{
				hasStarted = true;
			}
			else
			if(hasStarted == true)
			{
				Touch touch = Input.GetTouch(0);
				// The delta is negated and divided by screen width: on a 1080-wide screen, a
				// 108-pixel move right gives -0.1 * 60 = -6 units on x.
				Vector3 touchDelta =  -1.0f * touch.deltaPosition / Screen.width;
				UpdatePosition(touchDelta);
			}
		}
		else
		// Desktop testing
		if (Input.GetMouseButton(0))
		{
			// An x of -1 marks "no previous mouse position", so the press frame only records the
			// position.
			if(lastMousePosition.x != -1)
			{
				Vector3 mouseDelta = -1.0f * (Input.mousePosition - lastMousePosition) / Screen.width;
				UpdatePosition(mouseDelta);
			}
			
			lastMousePosition = Input.mousePosition;
		}
		else
		{
			hasStarted = false;
			lastMousePosition = new Vector3(-1, -1, -1);
		}
		

	}
	
	void UpdatePosition(Vector3 deltaPosition)
	{
		if(deltaPosition.magnitude == 0.0f)
			return;
		
		if(GetComponent<MoveTo>())
			GetComponent<MoveTo>().enabled = false;
		
		Vector3 position = transform.position;
		
		// Only the x-to-x and y-to-z mappings do anything; other settings leave that axis
		// unchanged.
		if(slideXMapping == SlideXMapping.x)
		{
			position.x += deltaPosition.x * slideRate;
			position.x = Mathf.Clamp(position.x, min.x, max.x);
		}
		
		if(slideYMapping == SlideYMapping.z)
		{
			position.z += deltaPosition.y * slideRate;
			position.z = Mathf.Clamp(position.z, min.z, max.z);
		}
		
		transform.position = position;
	}
}
