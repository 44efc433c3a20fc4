/*
 * Moves the rigidbody around its starting position on each physics step. It adds motionRange
 * scaled per axis by the sine (x) or cosine (y and z) of time × cycleRate + cycleOffset.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {
    //--------------------------------------------------
    // Public Members 
    //--------------------------------------------------
    public Vector3 motionRange = new Vector3 (0, 10, 0);
    public Vector3 cycleRate = new Vector3 (1, 1, 1);

    //--------------------------------------------------
    // Private Members 
    //--------------------------------------------------
    private Vector3 startPosition;
    /// <summary>
    /// Phase in radians added to all three axes, so elevators with different values move out of
    /// step.
    /// </summary>
    public float cycleOffset = 0;

    //--------------------------------------------------
    // MonoBehaviour Methods 
    //--------------------------------------------------
    void Start () {
        startPosition = gameObject.transform.position;
    }
	
	void FixedUpdate () {
        // With the defaults and no offset, cos(0) is 1, so the body starts 10 units above its
        // start and swings between +10 and -10 on y.
        rigidbody.MovePosition(startPosition + new Vector3 (motionRange.x * Mathf.Sin (Time.time * cycleRate.x + cycleOffset),
                                                  motionRange.y * Mathf.Cos (Time.time * cycleRate.y + cycleOffset),
                                                  motionRange.z * Mathf.Cos (Time.time * cycleRate.z + cycleOffset)));
    }
}
