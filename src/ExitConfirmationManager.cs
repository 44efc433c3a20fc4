/*
 * Drives the exit confirmation flow. Start instantiates the overlay prefab from Resources and
 * finds any ExitLevelButton's Button. Update opens the overlay on Escape or a tap of that button.
 * ExitScene and Resume, called by the overlay, send matching messages to this object's components.
 */
using UnityEngine;

public class ExitConfirmationManager : MonoBehaviour {

    private Button exitLevelButton;

    void Start() {
        GameObject overlayPrefab = Resources.Load("ExitConfirmationOverlay") as GameObject;
        if (overlayPrefab) {
            Instantiate(overlayPrefab);
        }
        else {
            Debug.LogError("ExitConfirmationOVerlay - NOT FOUND IN RESOURCES!");
        }

        ExitLevelButton exitButton = FindObjectOfType(typeof(ExitLevelButton)) as ExitLevelButton;
        if (exitButton) {
            exitLevelButton = exitButton.gameObject.GetComponent<Button>();
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) ||
            (exitLevelButton && exitLevelButton.IsTapped())) {
            // Show uses the instance stored in the overlay's Start, so that Start must already
            // have run.
            SendMessage("ExitConfirmationShow");
            ExitConfirmationOverlay.Show(this);
        }
    }

    public void ExitScene() {
        SendMessage("ExitConfirmationExitScene");
    }

    public void Resume() {
        SendMessage("ExitConfirmationResume");
    }
}
