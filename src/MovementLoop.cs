/*
 * Drifts the object at a constant velocity. On each axis with a nonzero range, it wraps the object
 * back by one range length once it strays further than that range from its Start position.
 */
using UnityEngine;

public class MovementLoop : MonoBehaviour
{
	public Vector3 velocity;
	public Vector3 movementRange;
	private Vector3 startPosition;
	
	void Start()
	{
		startPosition = transform.position;
	}
	
	void Update ()
	{
		transform.position += velocity * Time.deltaTime;
		
		Vector3 position = transform.position;
		
		// Example: with range 10 and start 0, an x of 10.5 becomes 0.5. A zero range skips the
		// axis, leaving it unbounded.
		if(movementRange.x != 0){
			if(position.x - startPosition.x > movementRange.x){
				position.x -= movementRange.x;	
			}
			if(position.x - startPosition.x < -movementRange.x){
				position.x += movementRange.x;	
			}
		}
		
		if(movementRange.y != 0){
			if(position.y - startPosition.y > movementRange.y){
				position.y -= movementRange.y;	
			}
			if(position.y - startPosition.y < -movementRange.y){
				position.y += movementRange.y;	
			}
		}
		
		if(movementRange.z != 0){
			if(position.z - startPosition.z > movementRange.z){
				position.z -= movementRange.z;	
			}
			if(position.z - startPosition.z < -movementRange.z){
				position.z += movementRange.z;	
			}
		}
		
		transform.position = position;
	}
}
