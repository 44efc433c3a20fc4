/*
 * Instantiates one prefab from Resources on Awake and keeps it in prefabInstance. The prefab is
 * either a random one under resourcesPath or the player's saved choice from PrefabSelection.
 * Reload replaces the current instance and can optionally copy its position and rotation.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour
{	
	public string resourcesPath;
	
	public string defaultPrefabName;
	
	public bool randomize;
	
	public GameObject prefabInstance{get;private set;}
	
	
	void Awake ()
	{
		Reload();
	}
	
	
	public virtual void Reload(bool transferPosition = false, bool transferEulers = false)
	{	
		GameObject loadPrefab;
		if(randomize){
			GameObject[] prefabs = Resources.LoadAll<GameObject>(resourcesPath);
			// An empty folder gives null, which is logged before returning, so any current
			// instance stays.
			loadPrefab = prefabs.Length > 0 ? prefabs[Random.Range (0, prefabs.Length)] : null;
		
			if(!loadPrefab){
				Debug.LogError ("PrefabLoader: load random object failed");
				return;
			}
		}else{
			loadPrefab = PrefabSelection.Load(resourcesPath, defaultPrefabName);
		
			if(!loadPrefab){
				Debug.LogError ("PrefabLoader: could not load " + resourcesPath + ":" + defaultPrefabName);
				return;
			}
		}
	
		GameObject newInstance = Instantiate(loadPrefab) as GameObject;
		
		if(!newInstance){
			Debug.LogError ("PrefabLoader: could not instantiate " + resourcesPath + ":" + defaultPrefabName);
			return;
		}
		
		//transfer position and orientation		
		if(prefabInstance){
			if(transferPosition){
				newInstance.transform.position = prefabInstance.transform.position;
			}
			
			if(transferEulers){
				newInstance.transform.eulerAngles = prefabInstance.transform.eulerAngles;
			}
					
			// The old instance is destroyed only after a replacement exists, so a failed load
			// leaves it in place.
			Destroy (prefabInstance);
		}
		
		prefabInstance = newInstance;
	}
}
