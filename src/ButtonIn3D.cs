using UnityEngine;

/// <summary>
/// A button made of a 3D object: held while a touch or the left mouse button rests on its collider,
/// seen through the main camera.
/// </summary>
public class ButtonIn3D : MonoBehaviour
{
	public bool IsHeld()
	{
		if (!gameObject.activeSelf || !collider)
		{
			return false;
		}

		for (int i = 0; i < Input.touchCount; i++)
		{
			if (IsOnCollider(Input.GetTouch(i).position))
			{
				return true;
			}
		}

		if (Input.GetMouseButton(0) && IsOnCollider(Input.mousePosition))
		{
			return true;
		}

		return false;
	}

	private bool IsOnCollider(Vector3 screenPosition)
	{
		RaycastHit hit;
		return collider.Raycast(Camera.main.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity);
	}
}
