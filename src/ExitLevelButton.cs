/*
 * At start, hides this object on every platform except iOS, unless onlyShowOnIOS is cleared.
 */
using UnityEngine;

public class ExitLevelButton : MonoBehaviour {
    public bool onlyShowOnIOS = true;

    void Start() {
        if (onlyShowOnIOS && Application.platform != RuntimePlatform.IPhonePlayer) {
            gameObject.SetActive(false);
        }
    }
}
