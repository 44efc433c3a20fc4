/*
 * Draws each string of textArray as an immediate-mode GUI label that scrolls across or up the
 * screen, laid out in a 1280-wide virtual space that is scaled to the real screen. Every OnGUI
 * call advances one shared offset by speed, and each string sits spaceBetweenTextBlocks behind the
 * one before it. A label past fadeOutLocationStart fades out, can be tinted by its position, and
 * can get a black drop shadow.
 */
using UnityEngine;

public class ScrollingText : MonoBehaviour 
{
	public enum ScrollMode {
		Horizontal,
		Vertical,
	}
	
	public ScrollMode scrollMode;
	public float speed = 100.0f;
	public string[] textArray;
	public int spaceBetweenTextBlocks = 800;
	public float startingOffset;
	public bool cycleColor = true;
	public Font creditsFont;
	public bool shadow;
	public float location;
	public float fadeOutLocationStart;
	public float fadeOutLocationEnd;
	
	private float virtualWidth = 1280.0f;
	private float virtualHeight = 720.0f;
		
	void OnGUI()
	{
		// virtualHeight follows the screen's aspect ratio, so both axes get the same scale: a
		// 1920x1080 screen gives 1280 * 0.5625 = 720 and a scale of 1.5 on each axis.
		virtualHeight = ((float)Screen.height / (float)Screen.width) * virtualWidth;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / virtualWidth, Screen.height / virtualHeight, 1.0f));
		
		GUIStyle style = new GUIStyle();
		style.font = creditsFont;
			
		startingOffset += Time.deltaTime * speed;
		// The offset wraps once the whole run plus two extra spacings has passed; with 3 strings
		// 800 apart, that is past 4000.
		if(startingOffset > (textArray.Length + 2) * spaceBetweenTextBlocks)
		{
			startingOffset = 0.0f;
		}
		
		for(int index = 0; index < textArray.Length; index++)
		{			
			GUIStyle resultStyle = GUI.skin.GetStyle("Label");
			resultStyle.alignment = TextAnchor.MiddleCenter;
			// Strings are read in reverse, so the last array entry gets index 0, the smallest xPos
			// and the lead position.
			GUIContent content = new GUIContent(textArray[textArray.Length - index - 1]);
			Vector2 size = GUI.skin.label.CalcSize(content);
			// xPos is the distance along the scroll axis from the right or bottom edge: with 3
			// strings 800 apart and an offset of 2400, index 0 is at 0 (at the edge) and index 2
			// is at 1600.
			float xPos = (textArray.Length*-spaceBetweenTextBlocks) + ((index*spaceBetweenTextBlocks) + startingOffset);
			
			GUI.skin.font = creditsFont;	
		
			float opacity = 1.0f;
			// A fadeOutLocationStart of zero turns fading off; otherwise opacity falls linearly
			// from 1 at the start ratio to 0 at the end ratio, so start 0.6, end 0.8 and a ratio
			// of 0.7 give 0.5.
			if(fadeOutLocationStart != 0)
			{
				float widthToUse = (scrollMode == ScrollMode.Horizontal) ? virtualWidth : virtualHeight;
				float positionRatio = xPos / widthToUse;
				
				if(positionRatio >= fadeOutLocationEnd)
				{
					opacity = 0;
				}
				else if(positionRatio > fadeOutLocationStart)
				{
					float fadeoutRatioPct = fadeOutLocationEnd - fadeOutLocationStart;
					opacity = 1.0f - ((positionRatio-fadeOutLocationStart)/fadeoutRatioPct);	
				}
			}
			
			float tempGreen = 1.0f;
			float tempBlue = 1.0f;
			
			if(cycleColor) {
				// Green follows a sine of the position that repeats every fifth of virtualWidth
				// (256 units), with blue zeroed.
				tempGreen = Mathf.Sin(10*(xPos/virtualWidth)*180*Mathf.Deg2Rad);
				tempBlue = 0.0f;
			}
		
		    GUI.color = new Color(1.0f, tempGreen, tempBlue, opacity);
			
			if(scrollMode == ScrollMode.Horizontal)
			{				
				// location is a fraction of the virtual height that gives the line's vertical
				// centre, and the label is centred on xPos measured in from the right edge.
				Rect rect = new Rect(virtualWidth - xPos - (size.x/2),virtualHeight * location - (size.y/2), size.x, size.y);
				
				if(shadow) 
				{	
					// The shadow is drawn first, 2 units down and right, in black with the same
					// alpha; after the shift back by 4, the main label lands 2 units up and left
					// of the computed spot.
					Color oldGUIColor = GUI.color;
					rect.x += 2;
					rect.y += 2;
					GUI.color = new Color(0.0f,0.0f,0.0f,GUI.color.a);
					GUI.Label(rect, textArray[textArray.Length - index - 1],resultStyle);
					rect.x -= 4;
					rect.y -= 4;
					GUI.color = oldGUIColor;
				}
				
				GUI.Label(rect, textArray[textArray.Length - index - 1],resultStyle);
			}
			else
			{
				// Vertical mode swaps the axes: location is a fraction of the width, and xPos is
				// measured up from the bottom edge.
				Rect rect = new Rect(virtualWidth * location - (size.x/2), virtualHeight - xPos - (size.y/2), size.x, size.y);
				
				if(shadow) {
					Color oldGUIColor = GUI.color;
					rect.x += 2;
					rect.y += 2;
					GUI.color = new Color(0.0f,0.0f,0.0f,GUI.color.a);
					GUI.Label(rect, textArray[textArray.Length - index - 1],resultStyle);
					rect.x -= 4;
					rect.y -= 4;
					GUI.color = oldGUIColor;
				}
				
				GUI.Label(rect, textArray[textArray.Length - index - 1],resultStyle);
			}
		}
	}
}
