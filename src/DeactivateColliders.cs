/*
 * Deactivates objects that collide with this one and logs each name. With an empty targetNames it
 * deactivates every collider; otherwise it deactivates only those whose name contains a listed
 * string.
 */
using UnityEngine;

public class DeactivateColliders : MonoBehaviour {

    public string[] targetNames;

    void OnCollisionEnter(Collision collision) {
        if (targetNames.Length == 0) {
            collision.gameObject.SetActive(false);
            Debug.Log("DeactivateColliders: " + collision.gameObject.name);
        }

        // If several entries match one name, the object is deactivated again and logged once per
        // match.
        foreach (string targetName in targetNames) {
            if (collision.gameObject.name.Contains(targetName)) {
                collision.gameObject.SetActive(false);
                Debug.Log("DeactivateColliders: " + collision.gameObject.name);
            }
        }
    }
}
