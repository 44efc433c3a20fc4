/*
 * Sets up a dialog scene. Start switches the main camera to perspective transparency sorting,
 * instantiates the dialog prefab from Resources and finds the SkipButton. Update then passes a tap
 * on that button to the prefab's DialogController.
 */
using UnityEngine;

public class DialogSceneManager : MonoBehaviour {
    private Button skipButton;

    private DialogController dialogController;

    public string defaultDialogPath = "IntroDialog";

    void Start() {
        Camera.main.transparencySortMode = TransparencySortMode.Perspective;

        Load();

        skipButton = GameObject.Find("SkipButton").GetComponent<Button>();
    }

    void Load() {
        // GetString returns an empty string when the key is absent, which selects
        // defaultDialogPath.
        string dialogPath = PlayerPrefs.GetString("DialogPath");
        if (dialogPath == string.Empty) {
            dialogPath = defaultDialogPath;
        }

        GameObject dialogPrefab = Resources.Load(dialogPath) as GameObject;
        if (dialogPrefab == null) {
            Debug.LogError("Unable to load dialogPrefab " + dialogPath);
            // On this path dialogController stays unset while the skip button is still looked up.
            return;
        }

        GameObject dialogObject = Instantiate(dialogPrefab) as GameObject;

        dialogController = dialogObject.GetComponent<DialogController>();
    }

    void Update() {
        if (skipButton && skipButton.IsTapped()) {
            dialogController.Skip();
        }
    }
}
