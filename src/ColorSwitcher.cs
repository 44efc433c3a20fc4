/*
 * Applies colorArray and textureArray entries to this object by index. SwitchColor(i) sets the
 * i-th color and texture on any GUITexture, GUIText and renderer material on this object, and on
 * all of its descendants when applyToChildren is set. Renderer materials are filtered by name
 * through targetMaterialNames. Start can apply a forced index, a random one, or both.
 */
using UnityEngine;

public class ColorSwitcher : MonoBehaviour {
    public Color[] colorArray;
    public Texture[] textureArray;
    public string[] targetMaterialNames;

    public bool randomizeColorAtStart = false;
    public bool applyToChildren = true;

    public int forceColorIndexAtStart = -1;

    void Start() {
        // Both start options can apply in turn: the forced index is set first and a random index
        // then overrides it.
        if (forceColorIndexAtStart >= 0) {
            SwitchColor(forceColorIndexAtStart);
        }

        if (randomizeColorAtStart) {
            // Random.Range with ints excludes the upper bound, so 3 colors and 5 textures give
            // indices 0 to 4; indices 3 and 4 change only the texture.
            int len = Mathf.Max(colorArray.Length, textureArray.Length);
            SwitchColor(Random.Range(0, len));
        }
    }

    public int currentColorIndex { get; private set; }

    public void SwitchColor(int colorIndex) {
        // An index at or beyond an array's length skips that array alone, so the other array can
        // still apply.
        if (colorArray != null && colorArray.Length > colorIndex) {
            AssignColorToGameObject(gameObject, colorArray[colorIndex]);
        }

        if (textureArray != null && textureArray.Length > colorIndex) {
            AssignTextureToGameObject(gameObject, textureArray[colorIndex]);
        }

        // Recorded even when neither array had an entry at that index.
        currentColorIndex = colorIndex;
    }

    /// <summary>
    /// A null or empty list matches every material; otherwise a material matches when its name
    /// contains any listed string, e.g. "Body" matches "Body (Instance)".
    /// </summary>
    private bool IsASpecifiedMaterial(string name) {
        if (targetMaterialNames == null) {
            return true;
        }

        if (targetMaterialNames.Length == 0) {
            return true;
        }

        for (int sIndex = 0; sIndex < targetMaterialNames.Length; sIndex++) {
            if (name.Contains(targetMaterialNames[sIndex])) {
                return true;
            }
        }

        return false;
    }


    private void AssignColorToGameObject(GameObject targetObject, Color color) {
        if (targetObject) {
            if (targetObject.guiTexture) {
                targetObject.guiTexture.color = color;
            }

            if (targetObject.guiText) {
                targetObject.guiText.color = color;
            }

            if (targetObject.renderer) {
                // Renderer.materials hands back this renderer's own material instances, so shared
                // materials on other objects keep their color.
                for (int i = 0; i < targetObject.renderer.materials.Length; i++) {

                    if (IsASpecifiedMaterial(targetObject.renderer.materials[i].name)) {

                        targetObject.renderer.materials[i].color = color;

                        // if there is a tint property set it too.
                        if (targetObject.renderer.materials[i].HasProperty("_TintColor")) {
                            targetObject.renderer.materials[i].SetColor("_TintColor", color);
                        }
                    }
                }
            }
        }

        // Recursion passes the same color down, and each child applies the same material-name
        // filter.
        if (applyToChildren) {
            for (int i = 0; i < targetObject.transform.childCount; i++) {
                AssignColorToGameObject(targetObject.transform.GetChild(i).gameObject, color);
            }
        }
    }

    private void AssignTextureToGameObject(GameObject targetObject, Texture texture) {
        if (targetObject) {
            if (targetObject.guiTexture) {
                targetObject.guiTexture.texture = texture;
            }

            if (targetObject.renderer) {
                for (int i = 0; i < targetObject.renderer.materials.Length; i++) {

                    if (IsASpecifiedMaterial(targetObject.renderer.materials[i].name)) {
                        targetObject.renderer.materials[i].mainTexture = texture;
                    }
                }
            }
        }

        if (applyToChildren) {
            for (int i = 0; i < targetObject.transform.childCount; i++) {
                AssignTextureToGameObject(targetObject.transform.GetChild(i).gameObject, texture);
            }
        }
    }
}
