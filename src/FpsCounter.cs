/*
 * Counts frames over windows of just over a second of real time and shows the last count in the
 * top-left corner. F1 toggles the display, which Start turns on whatever the inspector value.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour {
    private int frame;
    private double frameStartTime;
    private float fps;
    public bool show = false;

    void Start() {
        frameStartTime = Time.realtimeSinceStartup;
        show = true;
    }

    void Update() {
        frame++;
        if (Time.realtimeSinceStartup - frameStartTime > 1) {
            // A window can run past one second, so this is frames per window rather than an exact
            // per-second rate.
            fps = frame;
            frame = 0;
            frameStartTime = Time.realtimeSinceStartup;
        }

        if (Input.GetKeyDown(KeyCode.F1) == true) {
            if (show) {
                show = false;
            }
            else {
                show = true;
            }
        }
    }

    void OnGUI() {
        if (show) {
            GUI.Label(new Rect(0, 0, 200, 20), "FPS : " + fps.ToString("f2"));
        }
    }
}
