/*
 * Deactivates this object, first reparenting it under parentPool's object when a pool is set.
 */
using UnityEngine;

public class PooledGameObject : MonoBehaviour
{
	public GameObjectPool parentPool;
	
	public void ReturnToPool()
	{
		if(parentPool){
			transform.parent = parentPool.gameObject.transform;
		}
	
		gameObject.SetActive(false);
	}
}
