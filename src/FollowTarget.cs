/*
 * Each frame, copies the selected axes of the target's position plus offset onto this object and
 * leaves the other axes unchanged. It can also copy the target's rotation. With followCamera the
 * target is replaced by the main camera every frame, and nothing moves while there is none.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {
    public GameObject target;
    /// <summary>
    /// Only the components for followed axes are read.
    /// </summary>
    public Vector3 offset = new Vector3(0, 0, 0);

    public bool followX = true;
    public bool followY = false;
    public bool followZ = false;

    public bool followCamera = false;
    public bool alignToTarget = false;

    void Start() {

    }

    void Update() {
        if (followCamera) {
            if( Camera.main == null)
                return;
            target = Camera.main.gameObject;
        }

        if (target) {
            Vector3 newPosition = transform.position;
            if (followX) {
                newPosition.x = target.transform.position.x + offset.x;
            }

            if (followY) {
                newPosition.y = target.transform.position.y + offset.y;
            }

            if (followZ) {
                newPosition.z = target.transform.position.z + offset.z;
            }

            transform.position = newPosition;

            if (alignToTarget) {
                transform.eulerAngles = target.transform.eulerAngles;
            }
        }

    }
}
