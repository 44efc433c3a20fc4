/*
 * Turns a GUITexture into a button that can be tapped or held through touch, mouse or a named
 * input button, and optionally dragged. A static list shared by all buttons holds those moved by a
 * drag this frame. Taps or holds landing over another listed button are ignored. The static
 * externalTapHeld flag blocks every button until all input is released. Update clears that flag,
 * then moves the button through UpdateDragPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class Button : MonoBehaviour
{
	public bool isDragable;
	public string keyMappingName = string.Empty;
	public bool scaleToScreenSize = true;

	/// <summary>
	/// Once set, IsTapped and IsHeld return false on every button until a frame with no touch and
	/// no mouse button down.
	/// </summary>
	public static bool externalTapHeld = false;

	private Vector3 lastMousePosition = new Vector3(-1, -1, -1);
	private int dragTouchIndex = -1;

	private static List<Button> draggingButtonsList = new List<Button>();
	void Start()
	{
		if (scaleToScreenSize)
		{
			// Scales the inset against a 600-pixel-high layout; on a 1200-pixel screen a 100x50
			// inset at (10,20) becomes 200x100 at (20,40).
			float screenScaleFactor = (1f * Screen.height) / 600;
			Rect pixelRect = guiTexture.pixelInset;
			pixelRect.width *= screenScaleFactor;
			pixelRect.height *= screenScaleFactor;
			pixelRect.x *= screenScaleFactor;
			pixelRect.y *= screenScaleFactor;
			guiTexture.pixelInset = pixelRect;
		}
	}
	
	void Update()
	{
		if (externalTapHeld)
		{
			bool isInputHeld = false;
			// Any touch at all counts as held, whatever its position or phase.
			for (int i = 0; i < Input.touchCount; i++)
			{
				isInputHeld = true;
			}

			if (Input.GetMouseButton(0))
			{
				isInputHeld = true;
			}

			if (!isInputHeld)
			{
				externalTapHeld = false;
			}
		}
		UpdateDragPosition();
	}

	string GetDebugText(Vector2 position)
	{
		string output = gameObject.name + "\n";
		output += "position: " + position.ToString() + "\n";
		output += "text pixel inset: " + guiTexture.pixelInset + "\n";
		output += "text screen rect: " + guiTexture.GetScreenRect() + "\n";
		return output;
	}

	/// <summary>
	/// True only on the frame a press begins over the texture, from a touch Began or a mouse down,
	/// and not over another dragged button. Also true on the frame the mapped input button goes
	/// down. An inactive or fully transparent button never reports a tap.
	/// </summary>
	public bool IsTapped()
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}

		if (guiTexture.color.a == 0)
		{
			return false;
		}

		if (externalTapHeld)
		{
			return false;
		}

		for (int i = 0; i < Input.touchCount; i++)
		{
			if (guiTexture)
			{
				if (guiTexture.HitTest(Input.GetTouch (i).position))
				{
					if (Input.GetTouch (i).phase == TouchPhase.Began)
					{
						if (IntersectsDraggingButtons(Input.GetTouch(i).position))
						{
							return false;
						}
						return true;
					}
				}
			}
		}

		if (guiTexture && Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition))
		{
			if (IntersectsDraggingButtons(Input.mousePosition))
			{
				return false;
			}
			return true;
		}

		if (keyMappingName != string.Empty && Input.GetButtonDown(keyMappingName))
		{
			return true;
		}

		return false;
	}

	private bool IntersectsDraggingButtons(Vector2 position)
	{
		if (draggingButtonsList.Count > 0)
		{
			foreach (Button button in draggingButtonsList)
			{
				// The calling button is skipped, so a dragged button never blocks its own input.
				if (button != this && button.guiTexture.HitTest(position))
				{
					return true;
				}
			}
		}
		return false;
	}

	void OnLevelWasLoaded(int level)
	{
		draggingButtonsList = new List<Button>();
	}

	void OnDestroy()
	{
		ClearFromDraggingButtons();
	}

	/// <summary>
	/// Returning false lets IsHeld leave the drag list and report not-held in one statement.
	/// </summary>
	private bool ClearFromDraggingButtons()
	{
		draggingButtonsList.Remove(this);

		return false;
	}


	/// <summary>
	/// Reports continuous input rather than a press start. A button already in the drag list stays
	/// held under any touch on it, or while the mouse is down anywhere. Every false result except
	/// the inactive case also removes it from the drag list.
	/// </summary>
	public bool IsHeld()
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}

		if (guiTexture.color.a == 0)
		{
			return ClearFromDraggingButtons();
		}

		if (externalTapHeld)
		{
			return ClearFromDraggingButtons();
		}

		for (int i = 0; i < Input.touchCount; i++)
		{
			if (guiTexture.HitTest(Input.GetTouch(i).position))
			{
				if (IsBeingDragged())
				{
					return true;
				}

				if (IntersectsDraggingButtons(Input.GetTouch(i).position))
				{
					return ClearFromDraggingButtons();
				}

				return true;
			}
		}

		if (Input.GetMouseButton(0))
		{
			if (IsBeingDragged())
			{
				return true;
			}

			if (guiTexture == null)
			{
				print("wtf");
			}

			if (guiTexture.HitTest(Input.mousePosition))
			{
				if (IntersectsDraggingButtons(Input.mousePosition))
				{
					return ClearFromDraggingButtons();
				}

				return true;
			}
		}

		if (keyMappingName != string.Empty && Input.GetButton(keyMappingName))
		{
			return true;
		}

		return ClearFromDraggingButtons();
	}

	public bool IsBeingDragged()
	{
		return draggingButtonsList.Find(delegate(Button x)
		{
			return x.gameObject == gameObject;
		}) != null;
	}

	/// <summary>
	/// Membership in the drag list is decided afresh each frame: the button is added only on a
	/// frame it moved and removed on any other.
	/// </summary>
	void UpdateDragPosition()
	{
		// track if we are being changed drag or dragging state
		bool draggingButtonsListRequiresUpdate = false;

		if (!isDragable)
		{
			ClearFromDraggingButtons();
			return;
		}

		// if we are already being dragged...
		if (IsBeingDragged())
		{
			// If the touch recorded when the drag began is gone, nothing moves and the button
			// leaves the list at the end of this frame.
			if (dragTouchIndex != -1)
			{
				// Check for touch input
				if (Input.touchCount > dragTouchIndex)
				{
					// Pixel deltas are divided by screen size, giving the viewport units a
					// GUITexture is positioned in; 19.2 px on a 1920-wide screen moves 0.01.
					Vector3 dragPosition = new Vector3(Input.GetTouch(dragTouchIndex).deltaPosition.x, Input.GetTouch(dragTouchIndex).deltaPosition.y, 0);
					dragPosition.x /= Screen.width;
					dragPosition.y /= Screen.height;
					transform.position += dragPosition;
					draggingButtonsListRequiresUpdate = true;
				}
			}
			else if (Input.GetMouseButton(0))
			{
				// use mouse
				Vector3 dragPosition = Input.mousePosition - lastMousePosition;
				dragPosition.x /= Screen.width;
				dragPosition.y /= Screen.height;
				transform.position += dragPosition;
				lastMousePosition = Input.mousePosition;
				draggingButtonsListRequiresUpdate = true;
			}
		}
		else if (isDragable)
		{
			dragTouchIndex = -1;
			// When several touches hit the button, the last one in the touch list is used.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (guiTexture.HitTest(Input.GetTouch(i).position))
				{
					dragTouchIndex = i;
				}
			}

			// If not currently being dragged and we are able to be dragged, check for drag starting
			if (dragTouchIndex >= 0)
			{
				if (!IntersectsDraggingButtons(Input.GetTouch(dragTouchIndex).position))
				{
					Vector3 dragPosition = new Vector3(Input.GetTouch(dragTouchIndex).deltaPosition.x, Input.GetTouch(dragTouchIndex).deltaPosition.y, 0);
					dragPosition.x /= Screen.width;
					dragPosition.y /= Screen.height;
					transform.position += dragPosition;
					draggingButtonsListRequiresUpdate = true;
				}
			}

			if (Input.GetMouseButton(0))
			{
				// If we are tapping a spot on the button
				if (guiTexture.HitTest(Input.mousePosition))
				{
					// A z of -1 means no previous mouse position, so a press only records the
					// position on its first frame and moves from the next.
					if (lastMousePosition.z != -1 && !IntersectsDraggingButtons(Input.mousePosition))
					{
						// use mouse
						Vector3 dragPosition = Input.mousePosition - lastMousePosition;
						dragPosition.x /= Screen.width;
						dragPosition.y /= Screen.height;
						transform.position += dragPosition;
						lastMousePosition = Input.mousePosition;
						draggingButtonsListRequiresUpdate = true;
					}

					lastMousePosition = Input.mousePosition;
				}
				else
				{
					// If we aren't touching ourself reset the last known position
					lastMousePosition = new Vector3(-1, -1, -1);
				}
			}
			else
			{
				lastMousePosition = new Vector3(-1, -1, -1);
			}
		}

		if (draggingButtonsListRequiresUpdate)
		{
			if (draggingButtonsList.Find(delegate(Button x)
			{
				return x.gameObject == gameObject;
			}) == null)
			{
				draggingButtonsList.Add(this);
			}

		}
		else
		{
			ClearFromDraggingButtons();
		}
	}
}
