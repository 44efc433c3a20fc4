/*
 * Fades this object's colors, and by default its children's, from StartColor to EndColor. Awake
 * and OnEnable set StartColor and mark the clock unset. The first Update after that starts the
 * clock 0.1 s ahead. Later frames keep StartColor until StartTime, blend linearly until EndTime,
 * then set EndColor every frame. StartTime and EndTime are seconds measured from that clock start.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
    public float StartTime;
    public float EndTime;

    public Color StartColor;
    public Color EndColor;

    public bool fadeChildren = true;

    /// <summary>
    /// The value -1 marks the clock as not started; Reset sets it and the first Update replaces it.
    /// </summary>
    private float TimeAtStartup = -1;

    void Awake() {
        Reset();
    }

    void OnEnable() {
        Reset();
    }

    /// <summary>
    /// Per object, only the first match is set, in this order: guiTexture, guiText material,
    /// TextMesh, then renderer _TintColor or _Color. Children are visited when fadeChildren is set.
    /// </summary>
    void SetColorRecursive(Transform target, Color targetColor) {
        TextMesh textMesh = target.GetComponent<TextMesh>();
        if (target.guiTexture) {
            target.guiTexture.color = targetColor;
        }
        else if (target.guiText) {
            target.guiText.material.color = targetColor;
        }
        else if (textMesh) {
            textMesh.color = targetColor;
        }
        else if (target.renderer && target.renderer.material) {
            if (target.renderer.material.HasProperty("_TintColor")) {
                target.renderer.material.SetColor("_TintColor", targetColor);
            }
            else if (target.renderer.material.HasProperty("_Color")) {
                target.renderer.material.color = targetColor;
            }
        }

        for (int i = 0; fadeChildren && i < target.childCount; i++) {
            SetColorRecursive(target.GetChild(i), targetColor);
        }
    }

    public void Reset() {
        SetColorRecursive(transform, StartColor);
        TimeAtStartup = -1;
    }

    // Update is called once per frame
    void Update() {
        if (TimeAtStartup == 0) {
            Debug.LogError("Fade: '" + gameObject.name + "' has TimeAtStartup == 0 should never happen!");
        }
        if (TimeAtStartup == -1) {
            // The clock starts 0.1 s after this frame, so elapsed time is negative briefly and the
            // StartTime check below keeps waiting.
            TimeAtStartup = Time.time + (0.1f);
            return;
        }

        if ((Time.time - TimeAtStartup) < StartTime) {
            return;
        }

        // After EndTime the end color is reapplied on every later frame.
        if ((Time.time - TimeAtStartup) > EndTime) {
            SetColorRecursive(transform, EndColor);
            return;
        }

        // Example: StartTime 1 and EndTime 3, 2 s after clock start: adjusted 1, fadeTime 2,
        // nextScale 0.5, so every channel sits midway between the two colors.
        float adjustedCurrentTime = Time.time - TimeAtStartup - StartTime;

        float fadeTime = EndTime - StartTime;

        if (adjustedCurrentTime > fadeTime) {
            SetColorRecursive(transform, EndColor);
        }
        else if (adjustedCurrentTime > 0) {
            float nextScale = adjustedCurrentTime / fadeTime;

            Color fadeColor = new Color(1, 1, 1, 1);
            fadeColor.r = ((StartColor.r * (1f - nextScale)) + (EndColor.r * (nextScale)));
            fadeColor.g = ((StartColor.g * (1f - nextScale)) + (EndColor.g * (nextScale)));
            fadeColor.b = ((StartColor.b * (1f - nextScale)) + (EndColor.b * (nextScale)));
            fadeColor.a = ((StartColor.a * (1f - nextScale)) + (EndColor.a * (nextScale)));

            SetColorRecursive(transform, fadeColor);
        }

    }
}
