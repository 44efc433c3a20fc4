/*
 * Drops a GUI texture under constant acceleration until the center of its screen rect lies over
 * any GUI texture tagged "Attach". It then stops being draggable, takes the Attach tag itself so
 * later falling textures can land on it, and disables this component.
 */
using UnityEngine;

public class FallingGuiTexture : MonoBehaviour {
    private const float gravity = -0.98f;

    public float velocity;

    /// <summary>
    /// Strict comparisons mean rects that only share an edge do not intersect.
    /// </summary>
    public static bool Intersect(Rect a, Rect b) {
        return a.x < b.xMax &&
           a.xMax > b.x &&
           a.y < b.yMax &&
           a.yMax > b.y;
    }

    private bool IntersectsAttachArea() {
        GameObject[] attachAreas = GameObject.FindGameObjectsWithTag("Attach");
        for (int i = 0; i < attachAreas.Length; i++) {
            if (attachAreas[i].guiTexture.HitTest(guiTexture.GetScreenRect().center)) {
                return true;
            }
        }

        return false;
    }

    private void Update() {
        if (IntersectsAttachArea()) {
            Button thisButton = gameObject.GetComponent<Button>();
            thisButton.isDragable = false;

            // Attach state
            gameObject.tag = "Attach";

            enabled = false;
            velocity = 0;
            return;
        }

        // Accelerate downwards
        velocity += gravity * Time.deltaTime;
        Vector3 position = transform.position;
        position.y += velocity * Time.deltaTime;
        transform.position = position;
    }
}
