/*
 * Forwards this object's physics contact events to another GameObject. Each of the six Unity
 * collision and trigger callbacks checks that objectToNotify is assigned and that its own flag is
 * set. If so, it builds a ColliderNotifyData holding this object and the other collider, then
 * sends an "OnRemote"-prefixed message of the same event name to the target. By default only
 * collision enter is forwarded, and DontRequireReceiver lets the target lack the method without an
 * error.
 */
using UnityEngine;

public class ColliderNotify : MonoBehaviour {

	public GameObject objectToNotify;
	
	public bool notifyOnCollisionEnter = true;
	public bool notifyOnCollisionStay = false;
	public bool notifyOnCollisionExit = false;
	
	public bool notifyOnTriggerEnter = false;
	public bool notifyOnTriggerStay = false;
	public bool notifyOnTriggerExit = false;
	
	void OnCollisionEnter(Collision other) {
		// Unity's bool conversion treats an unassigned or destroyed target as false, so nothing is
		// sent then.
		if(objectToNotify && notifyOnCollisionEnter) {
			ColliderNotifyData cnd = new ColliderNotifyData();
			cnd.source = gameObject;
			// For collisions the Collision's collider is the other object's collider, so receivers
			// get a Collider in the same field for both collisions and triggers.
			cnd.incomingCollider = other.collider;
			objectToNotify.SendMessage("OnRemoteCollisionEnter", cnd, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnCollisionStay(Collision other) {
		if(objectToNotify && notifyOnCollisionStay) {
			ColliderNotifyData cnd = new ColliderNotifyData();
			cnd.source = gameObject;
			cnd.incomingCollider = other.collider;
			objectToNotify.SendMessage("OnRemoteCollisionStay", cnd, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnCollisionExit(Collision other) {
		if(objectToNotify && notifyOnCollisionExit) {
			ColliderNotifyData cnd = new ColliderNotifyData();
			cnd.source = gameObject;
			cnd.incomingCollider = other.collider;
			objectToNotify.SendMessage("OnRemoteCollisionExit", cnd, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(objectToNotify && notifyOnTriggerEnter) {
			ColliderNotifyData cnd = new ColliderNotifyData();
			cnd.source = gameObject;
			cnd.incomingCollider = other;
			objectToNotify.SendMessage("OnRemoteTriggerEnter", cnd, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerStay(Collider other) {
		if(objectToNotify && notifyOnTriggerStay) {
			ColliderNotifyData cnd = new ColliderNotifyData();
			cnd.source = gameObject;
			cnd.incomingCollider = other;
			objectToNotify.SendMessage("OnRemoteTriggerStay", cnd, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(objectToNotify && notifyOnTriggerExit) {
			ColliderNotifyData cnd = new ColliderNotifyData();
			cnd.source = gameObject;
			cnd.incomingCollider = other;
			objectToNotify.SendMessage("OnRemoteTriggerExit", cnd, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Being a struct, it reaches the receiving method as a copy.
	/// </summary>
	public struct ColliderNotifyData {
		public GameObject source;
		public Collider incomingCollider;
	}
}
