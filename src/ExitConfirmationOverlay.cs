/*
 * Confirmation overlay that hides itself once set up. Show reactivates it and records which
 * manager opened it. Continue hides it and calls the manager's Resume. Exit or Escape quits the
 * application in the top scene; elsewhere it calls the manager's ExitScene and fades back one
 * level.
 */
using UnityEngine;

public class ExitConfirmationOverlay : MonoBehaviour {

    public string topSceneName = "TitleScene";
    public string backSceneName = "MapScene";

    /// <summary>
    /// Set in Start; Show reads it, so Show needs this Start to have run.
    /// </summary>
    private static ExitConfirmationOverlay instance;
    private Button exitLevelButton;

    private Button exitButton;
    private Button continueButton;

    static ExitConfirmationManager manager;

    void Start() {
        instance = this;

        Transform t = transform.Find("ExitButton");
        if (t) {
            exitButton = t.gameObject.GetComponent<Button>();
        }

        t = transform.Find("ContinueButton");
        if (t) {
            continueButton = t.gameObject.GetComponent<Button>();
        }

        // Start runs only once per object, so reactivating through Show does not hide it again.
        gameObject.SetActive(false);
    }

    void Update() {
        if (continueButton && continueButton.IsTapped()) {
            gameObject.SetActive(false);
            manager.Resume();
            return;
        }
        else if ((exitButton && exitButton.IsTapped()) ||
            Input.GetKeyDown(KeyCode.Escape)) {
            if (Application.loadedLevelName == topSceneName) {
                Application.Quit();
            }
            else {
                manager.ExitScene();

                // From a level, exit fades to MapScene; from MapScene it fades to TitleScene, and
                // from TitleScene the application quits.
                if (Application.loadedLevelName == backSceneName) {
                    SceneTransitionManager.StartFadeToNextScreen(topSceneName);
                }
                else {
                    SceneTransitionManager.StartFadeToNextScreen(backSceneName);
                }
            }
            return;
        }
    }

    public static void Show(ExitConfirmationManager hostManager) {
        manager = hostManager;
        instance.gameObject.SetActive(true);
    }
}
