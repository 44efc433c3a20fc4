/*
 * Shows a 'Parents Only' hold prompt beside this object's Button while it is held and opens one of
 * two store pages in the browser when it is tapped, with isBN picking which page.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour
{
	/// <summary>
	/// Used here only in the prompt text.
	/// </summary>
	private const int HoldDuration = 3;

	private Button moreGamesButton;
	public bool isBN;
	private bool isHeld = false;

	private void Start()
	{
		moreGamesButton = GetComponent<Button>();
		if (moreGamesButton == null)
		{
			Debug.LogError("ERROR: MoreGameButton game object does not have button component!");
			return;
		}
	}

	private void OnGUI()
	{
		if (isHeld)
		{
			string message = "Parents Only:\nHold button\nfor " + HoldDuration + " seconds";
			// GUITexture positions are in viewport units with y up, while GUI rects use pixels
			// with y down, hence the flip; the pixel inset is added after scaling.
			float x = moreGamesButton.guiTexture.transform.position.x * Screen.width + moreGamesButton.guiTexture.pixelInset.x;
			float y = (1f - moreGamesButton.guiTexture.transform.position.y) * Screen.height + moreGamesButton.guiTexture.pixelInset.y;
			GUI.skin.label.fontSize = 24;
			GUI.color = Color.black;
			// A black copy drawn 2 pixels down and right acts as a shadow under the white text.
			GUI.Label(new Rect(x + 2f, y + 2f, Screen.width, Screen.height), message);
			GUI.color = Color.white;
			GUI.Label(new Rect(x, y, Screen.width, Screen.height), message);
		}
	}

	private void Update()
	{
		if (moreGamesButton)
			isHeld = moreGamesButton.IsHeld();
		if (moreGamesButton && moreGamesButton.IsTapped())
		{
			if (isBN)
			{
				Application.OpenURL("http://www.barnesandnoble.com/c/example-games%2c-inc.");
			}
			else
			{
				Application.OpenURL("http://www.amazon.com/s/ref=bl_sr_mobile-apps?_encoding=UTF8&field-brandtextbin=Example%20Games%2C%20Inc.&node=2350149011");
			}
		}		
	}

}
