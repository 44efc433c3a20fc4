/*
 * Turns a two-finger pinch, or a right-mouse drag, into a zoom step applied each physics tick to
 * one axis, to the forward vector, or to the camera's size or field of view, clamped to min and
 * max. Previous positions use -1 to mean no sample yet, so the first tick of a gesture only
 * records a position.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
	public enum ZoomMode { x, y, z, forwardVector, cameraFOV };
	public float min = -20;
	public float max = 0.1f;
	public float zoomRate = 40;
	public ZoomMode zoomAxis = ZoomMode.y;

	private Vector3 lastMousePosition = new Vector3(-1, -1, -1);
	private Vector2 lastTouchOnePosition = new Vector2(-1, -1);
	private Vector2 lastTouchTwoPosition = new Vector2(-1, -1);

	private void FixedUpdate()
	{
		if (Input.touchCount == 2)
		{
			Touch t1 = Input.GetTouch(0);
			Touch t2 = Input.GetTouch(1);
			if (lastTouchOnePosition.x != -1)
			{
				float origDist = Vector2.Distance(lastTouchTwoPosition, lastTouchOnePosition);
				float currDist = Vector2.Distance(t2.position, t1.position);
				// The two negations cancel: UpdateZoom gets the change in finger spread as a
				// fraction of screen width. Example: fingers going from 200 to 300 pixels apart on
				// a 1000-pixel screen pass 0.1, which with zoomRate 40 in y mode lowers y by 4.
				float screenDelta = -(currDist - origDist);
				screenDelta /= Screen.width;

				UpdateZoom(-screenDelta);
			}
			lastTouchOnePosition = t1.position;
			lastTouchTwoPosition = t2.position;
		}
		else
		{
			lastTouchOnePosition = lastTouchTwoPosition = new Vector3(-1, -1, -1);
		}

		if (Input.GetMouseButton(1))
		{
			if (lastMousePosition.x != -1)
			{
				// Compares distances from the screen's bottom-left corner, so dragging away from
				// that corner counts as spreading.
				float screenDelta = Input.mousePosition.magnitude - lastMousePosition.magnitude;
				screenDelta /= Screen.width;

				UpdateZoom(-screenDelta);
			}
			lastMousePosition = Input.mousePosition;
		}
		else
		{
			lastMousePosition = new Vector3(-1, -1, -1);
		}
	}

	private void UpdateZoom(float screenDelta)
	{
		// Stops any MoveTo glide so it does not override the manual zoom.
		if (GetComponent<MoveTo>())
		{
			GetComponent<MoveTo>().enabled = false;
		}
		if (zoomAxis == ZoomMode.x)
		{
			Vector3 newVector = transform.position;
			newVector.x -= screenDelta * zoomRate;
			newVector.x = Mathf.Clamp(newVector.x, min, max);
			transform.position = newVector;
		}
		else if (zoomAxis == ZoomMode.y)
		{
			Vector3 newVector = transform.position;
			newVector.y -= screenDelta * zoomRate;
			newVector.y = Mathf.Clamp(newVector.y, min, max);
			transform.position = newVector;
		}
		else if (zoomAxis == ZoomMode.z)
		{
			Vector3 newVector = transform.position;
			newVector.z -= screenDelta * zoomRate;
			newVector.z = Mathf.Clamp(newVector.z, min, max);
			transform.position = newVector;
		}
		else if (zoomAxis == ZoomMode.forwardVector)
		{
			Vector3 newVector = transform.position;
			newVector -= screenDelta * zoomRate * transform.forward;
			// When the forward step would leave the y range, the step is rebuilt from the y
			// overshoot instead.
			if (newVector.y < min || newVector.y > max)
			{
				float clampedY = Mathf.Clamp(newVector.y, min, max);
				float diff = clampedY - transform.position.y;
				newVector = transform.position - diff * transform.forward;
			}
			transform.position = newVector;
		}
		else
		{
			if (!camera)
			{
				Debug.LogError("PinchZoom set to CameraFOV but no camera found on '" + name + "'");
				return;
			}
			// Here the delta is added rather than subtracted, so spreading enlarges the
			// orthographic size or field of view.
			if (camera.isOrthoGraphic)
			{
				camera.orthographicSize += screenDelta * zoomRate;
				camera.orthographicSize = Mathf.Clamp(camera.orthographicSize, min, max);
			}
			else
			{
				camera.fieldOfView += screenDelta * zoomRate;
				camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, min, max);
			}
		}
	}
}
