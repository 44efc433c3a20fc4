/*
 * Returns any entering collider's object to its pool when that object has a PooledGameObject
 * component.
 */
using UnityEngine;

public class RemoveStickersTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider otherCollider)
	{
		PooledGameObject pooledObject = otherCollider.gameObject.GetComponent<PooledGameObject>();
		
		if(pooledObject){
			pooledObject.ReturnToPool();
		}
	}
}
