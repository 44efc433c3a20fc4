/*
 * Blinks a GUI texture, or the GUI text when there is no texture, on a two-second cycle by
 * changing only the alpha of its current color.
 */
using UnityEngine;

public class FlashText : MonoBehaviour {
    public bool flashWhilePaused = false;
    public bool softFade = true;

    void Update() {
        // Milliseconds into a 2000 ms cycle; e.g. at 3.25 s this is 1250.
        float time = (Time.time * 1000) % 2000;

        if (flashWhilePaused) {
            // Real time since startup ignores Time.timeScale, so flashing continues while
            // timeScale is 0.
            time = (Time.realtimeSinceStartup * 1000) % 2000;
        }

        // Second half fades out: at 1250 ms the soft alpha is 0.75, and without softFade the color
        // is fully transparent.
        if (time > 1000) {
            Color newColor = Color.white;

            if (guiTexture) {
                newColor = guiTexture.color;
            }
            else {
                newColor = guiText.color;
            }

            if (softFade) {
                newColor.a = (2000 - time) / 1000.0f;
            }
            else {
                newColor.a = 0;
            }

            if (guiTexture) {
                guiTexture.color = newColor;
            }
            else {
                guiText.color = newColor;
            }
        }
        else {
            // First half fades in, with alpha rising from 0 to 1, or fully opaque without
            // softFade.
            Color newColor = Color.white;

            if (guiTexture) {
                newColor = guiTexture.color;
            }
            else {
                newColor = guiText.color;
            }

            if (softFade) {
                newColor.a = time / 1000.0f;
            }
            else {
                newColor.a = 1.0f;
            }

            if (guiTexture) {
                guiTexture.color = newColor;
            }
            else {
                guiText.color = newColor;
            }
        }
    }
}
