using UnityEngine;

public class TouchToMouse : MonoBehaviour
{
    void Update()
    {
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            foreach (Touch touch in Input.touches)
            {
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
					// Only a touch's first frame sends OnMouseDown, so a held finger clicks once.
					if (touch.phase == TouchPhase.Began) {
						hit.transform.gameObject.SendMessage ("OnMouseDown", SendMessageOptions.DontRequireReceiver);
					}
                }
            }

        }
    }
}
