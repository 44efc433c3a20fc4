/*
 * Each frame, shifts the main texture's vertical offset by 1 minus percentageToDraw clamped to
 * 0..1; 1 gives no offset.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour {
    public float percentageToDraw = 1.0f;

    void Update() {
        renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 1.0f - Mathf.Clamp(percentageToDraw, 0, 1)));
    }
}
