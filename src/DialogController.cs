using UnityEngine;

/// <summary>
/// Plays a scripted dialog, showing one character's bubble per entry for textDisplayDuration
/// seconds, then loops or loads nextSceneToLoad.
/// </summary>
public class DialogController : MonoBehaviour {
	[System.Serializable]
	public class Character {
		public GameObject characterPrefab;
		public Vector3 position;
		public Vector3 rotation;
		public bool oscillate = true;
	}
	
	[System.Serializable]
	public class Dialog {
		public int characterIndex;
		public string text;
		public GameObject objectToActivate;
	}
	
	public Character[] characters;
	public Dialog[] dialogArray;
	public TalkBubble talkBubble;
	public bool loopDialog = false;
	public GameObject backgroundPrefab;

	public string nextSceneToLoad = string.Empty;

	private int currentDialog = 0;
	private float textDisplayStartTime = 0.0f;
	public float textDisplayDuration = 3.0f;
	public float startDelay = 3.0f;

	public bool isFinished {
		get { return currentDialog >= dialogArray.Length; }
	}

	// Use this for initialization
	void Start () {
		if (backgroundPrefab)
		{
			Instantiate(backgroundPrefab);
		}
		foreach (DialogController.Character c in characters)
		{
			//Instantiate the character model and have it face the way we need it
			c.characterPrefab = Instantiate(c.characterPrefab, c.position, Quaternion.identity) as GameObject;
			c.characterPrefab.transform.eulerAngles = c.rotation;

			GameObject talkBubbleInstance = Instantiate(talkBubble.gameObject) as GameObject;
			talkBubbleInstance.transform.position = c.position;
			if (c.characterPrefab.collider)
			{
				// Raises the bubble by the collider's top in world space, so this assumes
				// c.position.y stays near zero.
				talkBubbleInstance.transform.position = c.position + new Vector3(0, c.characterPrefab.collider.bounds.max.y, 0); 
			}
			talkBubbleInstance.transform.parent = c.characterPrefab.transform;
			talkBubbleInstance.name = "TalkBubble";
		}

		// The startDelay countdown runs from here, and the first line waits until it ends.
		textDisplayStartTime = Time.time;
		foreach (Character c in characters) {
			c.characterPrefab.transform.Find("TalkBubble").gameObject.SetActive(false);
		}
	}
	void LoadNextScene()
	{
		SceneTransitionManager.StartFadeToNextScreen(nextSceneToLoad);
	}
	void FixedUpdate () {
		// Lets the first line hold for startDelay before anything is shown.
		if (Time.time < textDisplayStartTime + startDelay)
			return;

		//If we're at the end of the dialog sequence loop or load the next scene, depending on what the user specified
		if (currentDialog >= dialogArray.Length)
		{
			if (loopDialog)
			{
				currentDialog = 0;
			}
			else
			{
				LoadNextScene();
				return;
			}
		}

		//Hide all the TalkBubbles, we'll show the one that we need in a moment
		foreach (Character c in characters) {
			c.characterPrefab.transform.Find("TalkBubble").gameObject.SetActive(false);
		}

		// characterIndex must be a valid index into characters, or this throws.
		GameObject currentCharacter = characters[dialogArray[currentDialog].characterIndex].characterPrefab;
		TalkBubble talkBubble = currentCharacter.transform.FindChild("TalkBubble").GetComponent<TalkBubble>();
		talkBubble.gameObject.SetActive(true); //make it visible
		talkBubble.textArray[0] = dialogArray[currentDialog].text; //set the displayed text

		if (dialogArray[currentDialog].objectToActivate)
		{
			dialogArray[currentDialog].objectToActivate.SetActive(true);
		}

		//Update the dialog depending on the elapsed length of time we have been displaying the message
		if (Time.time - startDelay > textDisplayStartTime + textDisplayDuration) {
			// Taking startDelay off keeps the next line from waiting it again.
			textDisplayStartTime = Time.time - startDelay;
			currentDialog++;
		}
	}
	public void Skip()
	{
		LoadNextScene();
	}
}
