/*
 * Draws a partial bar with immediate-mode GUI. The texture is scaled by textureScale and by screen
 * width over 1280 (or height over 800) and placed at the scaled offset. A GUI group sized by
 * percentageToDraw along the chosen direction clips it. For RightToLeft and BottomToTop the
 * texture is shifted back inside the group so the visible part stays at the far edge.
 */
using UnityEngine;

public class GuiLinearIndicator : MonoBehaviour {
    public enum IndicatorDirection {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    };

    public IndicatorDirection direction;
    public Texture indicatorTexture;
    public float offsetX;
    public float offsetY;
    public float percentageToDraw = 1.0f;
    public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public float textureScale = 0.25f;
    public bool scaleToScreenWidth = true;

    void OnGUI() {
        // The clamped value is written back to the field.
        percentageToDraw = Mathf.Clamp(percentageToDraw, 0.0f, 1.0f);
        // Example: a 640-wide screen gives 0.5, so a 256 px texture at scale 0.25 is drawn 32 px
        // wide.
        float screenRatio = (1.0f * Screen.width / 1280);
        if (scaleToScreenWidth == false) {
            screenRatio = (1.0f * Screen.height / 800);
        }

        float indicatorScale = textureScale * screenRatio;

        float posX = offsetX * screenRatio;
        float posY = offsetY * screenRatio;

        float texWidth = (indicatorTexture.width * indicatorScale);
        float texHeight = (indicatorTexture.height * indicatorScale);

        // The group clips whatever is drawn inside it to its rect.
        if (direction == IndicatorDirection.LeftToRight)
            GUI.BeginGroup(new Rect(posX, posY, percentageToDraw * texWidth, texHeight));
        else if (direction == IndicatorDirection.RightToLeft)
            GUI.BeginGroup(new Rect(posX + ((1.0f - percentageToDraw) * texWidth), posY, percentageToDraw * texWidth, texHeight));
        else if (direction == IndicatorDirection.TopToBottom)
            GUI.BeginGroup(new Rect(posX, posY, texWidth, percentageToDraw * texHeight));
        else if (direction == IndicatorDirection.BottomToTop)
            GUI.BeginGroup(new Rect(posX, posY + ((1.0f - percentageToDraw) * texHeight), texWidth, texHeight));

        // GUI.color stays set after this method returns.
        GUI.color = color;

        // Coordinates are relative to the group. For RightToLeft at 0.25 with width 100, the group
        // starts 75 right of posX and is 25 wide; drawing at -75 shows the texture's rightmost
        // quarter.
        if (direction == IndicatorDirection.LeftToRight)
            GUI.DrawTexture(new Rect(0, 0, texWidth, texHeight), indicatorTexture);
        else if (direction == IndicatorDirection.RightToLeft)
            GUI.DrawTexture(new Rect(-((1.0f - percentageToDraw) * texWidth), 0, texWidth, texHeight), indicatorTexture);
        else if (direction == IndicatorDirection.TopToBottom)
            GUI.DrawTexture(new Rect(0, 0, texWidth, texHeight), indicatorTexture);
        else if (direction == IndicatorDirection.BottomToTop)
            GUI.DrawTexture(new Rect(0, -((1.0f - percentageToDraw) * texHeight), texWidth, texHeight), indicatorTexture);

        // Each of the four directions opens a group above, so there is always one to close.
        GUI.EndGroup();
    }
}
