/*
 * Turns this object to face target in the one callback that timing selects. The LateUpdate default
 * runs after every Update of the frame.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{	
	public enum LookAtTiming{
		FixedUpdate,
		Update,
		LateUpdate
	}
	
	public Transform target;
	
	public LookAtTiming timing = LookAtTiming.LateUpdate;
	
	void LateUpdate(){
		if(timing == LookAtTiming.LateUpdate){
			transform.LookAt(target);
		}
	}
	
	void Update(){
		if(timing == LookAtTiming.Update){
			transform.LookAt(target);
		}
	}
	
	void FixedUpdate(){
		if(timing == LookAtTiming.FixedUpdate){
			transform.LookAt(target);
		}
	}
}
