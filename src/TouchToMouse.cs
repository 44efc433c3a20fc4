/*
 * Turns each new touch into an OnMouseDown message on whatever collider the main camera's ray
 * under it hits, so mouse-click handlers also respond to touch.
 */
using UnityEngine;

public class TouchToMouse : MonoBehaviour
{
    void Update()
    {
        {
            foreach (Touch touch in Input.touches)
            {
                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
					if (touch.phase == TouchPhase.Began) {
						hit.transform.gameObject.SendMessage ("OnMouseDown", SendMessageOptions.DontRequireReceiver);
					}
                }
            }

        }
    }
}
