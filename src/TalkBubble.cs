/*
 * Cycles a child text mesh through textArray, showing each entry word-wrapped for
 * textDisplayDuration seconds, then moving on and looping back to the first.
 */
using UnityEngine;
using System.Text;

public class TalkBubble : MonoBehaviour
{
	public string[] textArray = {"I have nothing to say!"};
	public float textDisplayDuration = 3f;
	public int textWrapLimit = 25;
	public Color textColor = Color.black;

	private TextMesh bubbleText;
	private int currentText = 0;
	private float textDisplayStartTime;

	void Awake()
	{
		bubbleText = transform.FindChild("BubbleText").GetComponent<TextMesh>();
		bubbleText.color = textColor;

		textDisplayStartTime = Time.time;
	}

	void Update()
	{
		// The index runs past the end once the last entry's time is up and is wrapped here on the
		// next frame.
		if (currentText >= textArray.Length)
		{
			currentText = 0;
		}

		bubbleText.text = WrapText(textArray[currentText], textWrapLimit);

		if (Time.time > textDisplayStartTime + textDisplayDuration)
		{
			textDisplayStartTime = Time.time;
			currentText++;
		}
	}

	/// <summary>
	/// Greedy wrap: a line breaks when adding the next word would exceed wrapLimit, and each word
	/// keeps a trailing space. Example with limit 10: 'hello big world' gives 'hello big ' and
	/// 'world '.
	/// </summary>
	private string WrapText(string stringToSplit, int wrapLimit)
	{
		string[] stringSplit = stringToSplit.Split(' ');
		StringBuilder stringBuilder = new StringBuilder();
		string textTracker = string.Empty;
		foreach (string word in stringSplit) 
		{			
			if ((textTracker + word).Length > wrapLimit) {
				stringBuilder.AppendLine(textTracker);
				textTracker = string.Empty;
			}
			textTracker += string.Format ("{0} ", word);						
		}
		if (textTracker.Length > 0) {
			stringBuilder.AppendLine(textTracker);
		}
		return stringBuilder.ToString();
	}

}
