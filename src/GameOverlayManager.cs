/*
 * Drives three full-screen overlays (intro, win and lose), which Awake finds by scene object name
 * and stores in static properties so any code can reach them through the static methods. Each
 * overlay slides by setting its MoveTo target: y 0 brings it in and y 18 sends it out. Awake has
 * to run before the static methods are used, because only SetIntroOverlayAttributes checks that an
 * overlay exists. isSequenceRunning is raised while an overlay is shown or animating and cleared
 * when a hide, win or lose coroutine finishes. Because the coroutines are static, a MonoBehaviour
 * has to start them, as Update does for the intro.
 */
using UnityEngine;
using System.Collections;

public class GameOverlayManager : MonoBehaviour {
	public static GameObject introOverlay { get; private set; }
	public static GameObject winOverlay { get; private set; }
	public static GameObject loseOverlay { get; private set; }

	private const string DialogCharacterName = "DialogCharacter";
	private Button goButton;

	void Awake()
	{
		// The overlays are looked up before any of them is deactivated, because GameObject.Find
		// only returns active objects.
		introOverlay = GameObject.Find("LevelIntroOverlay");
		winOverlay = GameObject.Find("LevelWinOverlay");
		loseOverlay = GameObject.Find("LevelLoseOverlay");

		goButton = introOverlay.transform.Find("GoButton").GetComponent<Button>();
		
		ShowIntroOverlay();
		winOverlay.SetActive(false);
		loseOverlay.SetActive(false);
	}
	
	public static void SetIntroOverlayAttributes(string title, string objective = "", Texture highlight = null, GameObject character = null)
	{
		if (introOverlay)
		{
			introOverlay.transform.Find("IntroTitleText").GetComponent<GUIText>().text = title;
			// An empty objective or a null highlight leaves the text or texture the overlay
			// already shows.
			if (objective != string.Empty)
			{
				introOverlay.transform.Find("LevelObjectiveText").GetComponent<GUIText>().text = objective;
			}
				
			if (highlight != null)
			{
				introOverlay.transform.Find("HighlightQuad").renderer.material.mainTexture = highlight;
			}
			
			//If we've got a character model, add it as a child of our overlay window and remove the placeholder character
			if (character != null)
			{
				// The character is reparented to the overlay, centred at its origin and renamed,
				// then moved onto the placeholder marker's world position when a marker is found.
				character.transform.parent = introOverlay.transform;
				character.transform.localPosition = Vector3.zero;
				character.name = DialogCharacterName;
				
				Transform dialogCharacterMarker = introOverlay.transform.Find(DialogCharacterName);
				if (dialogCharacterMarker)
				{
					//Replace the dummy character with the one that we uploaded
					character.transform.position = dialogCharacterMarker.position;
					Destroy(dialogCharacterMarker.gameObject);
				}
			}
		}
	}
	
	public static void ShowIntroOverlay()
	{
		introOverlay.GetComponent<MoveTo>().targetPosition = new Vector3(0f, 0f, 0f);
		introOverlay.SetActive(true);
		// This stays true until HideIntroOverlay finishes, so other code can wait while the intro
		// is up.
		isSequenceRunning = true;
	}

	void Update()
	{
		if (goButton && goButton.IsTapped())
		{
			StartCoroutine(HideIntroOverlay());
		}
	}

	public static bool isSequenceRunning { get; private set; }
	
	public static IEnumerator HideIntroOverlay()
	{
		isSequenceRunning = true;
		introOverlay.GetComponent<MoveTo>().targetPosition = new Vector3(0f, 18f, 0f);
		
		//Give it a moment to animate out
		yield return new WaitForSeconds(0.5f);
		
		introOverlay.SetActive(false);
		isSequenceRunning = false;
	}

	public static IEnumerator DoWinSequence(string winText, int awardLevel)
	{
		isSequenceRunning = true;
		winOverlay.GetComponent<MoveTo>().targetPosition = new Vector3(0f, 0f, 0f);
		winOverlay.SetActive(true);
		if (winText != "")
		{
			winOverlay.transform.Find("WinText").guiText.text = winText;
		}
		
		// Exactly one trophy stays active for award 1, 2, or 3 and above; for example, awardLevel
		// 5 shows WinTrophy3, and zero or a negative value hides all three.
		if (awardLevel >= 3)
		{
			winOverlay.transform.Find("WinTrophy3").gameObject.SetActive(true);
			winOverlay.transform.Find("WinTrophy2").gameObject.SetActive(false);
			winOverlay.transform.Find("WinTrophy1").gameObject.SetActive(false);
		}
		else if (awardLevel == 2)
		{
			winOverlay.transform.Find("WinTrophy3").gameObject.SetActive(false);
			winOverlay.transform.Find("WinTrophy2").gameObject.SetActive(true);
			winOverlay.transform.Find("WinTrophy1").gameObject.SetActive(false);
		}
		else if (awardLevel == 1)
		{
			winOverlay.transform.Find("WinTrophy3").gameObject.SetActive(false);
			winOverlay.transform.Find("WinTrophy2").gameObject.SetActive(false);
			winOverlay.transform.Find("WinTrophy1").gameObject.SetActive(true);
		}
		else
		{
			winOverlay.transform.Find("WinTrophy3").gameObject.SetActive(false);
			winOverlay.transform.Find("WinTrophy2").gameObject.SetActive(false);
			winOverlay.transform.Find("WinTrophy1").gameObject.SetActive(false);
		}
		
		// The result is shown for 4 seconds, then the slide-out gets 0.5 seconds before the
		// overlay is deactivated, so isSequenceRunning stays true for about 4.5 seconds.
		yield return new WaitForSeconds(4f);
		
		winOverlay.GetComponent<MoveTo>().targetPosition = new Vector3(0f, 18f, 0f);
		yield return new WaitForSeconds(0.5f);
		
		winOverlay.SetActive(false);
		isSequenceRunning = false;
	}
	
	public static IEnumerator DoLoseSequence(string text = "")
	{
		isSequenceRunning = true;
		loseOverlay.GetComponent<MoveTo>().targetPosition = new Vector3(0f, 0f, 0f);
		loseOverlay.SetActive(true);
		if (text != "")
		{
			loseOverlay.transform.Find("LoseText").guiText.text = text;
		}
		
		yield return new WaitForSeconds(4f);
		
		loseOverlay.GetComponent<MoveTo>().targetPosition = new Vector3(0f, 18f, 0f);
		yield return new WaitForSeconds(0.5f);
		
		loseOverlay.SetActive(false);
		isSequenceRunning = false;
	}
}
