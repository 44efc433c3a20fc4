/*
 * Starts a fade to nextSceneName whenever this object's Button reports a tap.
 */
using UnityEngine;

public class GoButton : MonoBehaviour {
    public string nextSceneName = "MapScene";

    void Update() {
        if (GetComponent<Button>().IsTapped()) {
            SceneTransitionManager.StartFadeToNextScreen(nextSceneName);
        }
    }
}
