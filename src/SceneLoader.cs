/*
 * Instantiates ScenePrefab entries, either all at once at the point loadType selects or one at a
 * time through LoadNextObject. Each entry reuses an active object with the same name or a
 * persistent one; otherwise its prefab is loaded and instantiated. Parent, persistence, active
 * state and target transform are then applied to the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
	public enum LoadType{
		Awake,
		Start,
		Update,
		OnDemand
	}
	
	public LoadType loadType = LoadType.Start;
	
	public ScenePrefab[] prefabList;
	
	public int loadIndex{get;private set;}
	
	/// <summary>
	/// The list is static, so objects marked persistent can still be matched by name in later
	/// scenes, even while inactive, where GameObject.Find cannot see them.
	/// </summary>
	private static List<GameObject> permanentObjectList;


	void Awake()
	{
		loadIndex = 0;
		
		if(loadType == LoadType.Awake){
			LoadAllObjects();
		}
	}
	
	void Start ()
	{
		loadIndex = 0;
		
		if(loadType == LoadType.Start){
			LoadAllObjects();
		}
	}
	
	private int frameCount = 0;
	
	void Update ()
	{	
		// frameCount is 1 on the second Update, so this load waits one frame after the scene
		// starts.
		if(loadType == LoadType.Update && frameCount == 1){
			LoadAllObjects();
		}
		
		++frameCount;
	}
	
	public string nextLoadObjectName{
		get{
			if(loadIndex < prefabList.Length){
				if(prefabList[loadIndex].prefab){
					return prefabList[loadIndex].prefab.name;
				}
				
				return prefabList[loadIndex].resourceName;
			}
			
			return string.Empty;
		}
	}
	
	public bool LoadNextObject()
	{
		// Returns false past the end, which tells the caller to stop.
		if(loadIndex >= prefabList.Length){
			return false;	
		}
		
		InitializePrefab( prefabList[loadIndex] );	
		
		++loadIndex;
		
		return true;
	}
	
	public void LoadAllObjects()
	{
		foreach(ScenePrefab prefabObject in prefabList){
			InitializePrefab( prefabObject );	
		}
	}
			
	private void InitializePrefab(ScenePrefab scenePrefab)
	{
		if(permanentObjectList == null){
			permanentObjectList = new List<GameObject>();
		}
		
		string instanceObjectName = scenePrefab.resourceName;
					
		if(scenePrefab.prefab){
			instanceObjectName = scenePrefab.prefab.name;
		}
						
		GameObject findInstance = GameObject.Find(instanceObjectName);
		
		// An entry that already holds a different object than the active match is logged, then
		// overwritten by the match.
		if(findInstance && scenePrefab.instance && findInstance != scenePrefab.instance){
			
			Debug.LogError ("SceneLoader - InitializePrefab found DUPLICATE instances: " + findInstance.name + " " + findInstance.GetInstanceID () + " | " + scenePrefab.instance.name + " " + scenePrefab.instance.GetInstanceID());		
		}
		
		if(findInstance){
			scenePrefab.instance = findInstance;	
			Debug.Log ("SceneLoader: found existing active object '" + findInstance.name + "'");			
		}else{			
			// The persistent list is searched only when no active object matched. The last entry
			// with the same name wins.
			foreach(GameObject priorObject in permanentObjectList){
				if(priorObject.name == instanceObjectName){
					scenePrefab.instance = priorObject;
					Debug.Log ("SceneLoader: found existing inactive object '" + priorObject.name + "'");	
				}
			}			
		}
		
		//we didn't find a permanent instance then we will make one
		if(scenePrefab.instance == null){
			// The prefab is loaded only when none is assigned, and the result is cached in the
			// entry.
			if(scenePrefab.prefab == null){
				scenePrefab.prefab = Resources.Load(scenePrefab.resourcePath + scenePrefab.resourceName) as GameObject;
			}
			
			if(scenePrefab.prefab){
				scenePrefab.instance = Instantiate(scenePrefab.prefab) as GameObject;
			}else{
				Debug.LogError ("SceneLoader: Unable to load '" + scenePrefab.resourcePath + scenePrefab.resourceName + "'");
				return;
			}
			
			if(scenePrefab.instance == null){
				Debug.LogError ("Scene Loader could nopt instantiate " + scenePrefab);
			}
							
			// Strips the "(Clone)" suffix so that later lookups by name match this object.
			scenePrefab.instance.name = scenePrefab.instance.name.Replace ("(Clone)", string.Empty);
		}
		
		//record user specified parent as specified
		if(scenePrefab.parent){
			scenePrefab.instance.transform.parent = scenePrefab.parent;
		}
		
		//if we want this parent object to be preserved across load screens...
		if(scenePrefab.persistAcrossScenes){			
			// Persists the root, because DontDestroyOnLoad acts on root objects and would not keep
			// a reparented child on its own.
			DontDestroyOnLoad(scenePrefab.instance.transform.root.gameObject);
			
			if(!permanentObjectList.Contains(scenePrefab.instance)){
				permanentObjectList.Add(scenePrefab.instance);
			}			
		}
		
		scenePrefab.instance.SetActive(scenePrefab.isActiveOnSceneStart);
			
		if(scenePrefab.targetTransform){
			scenePrefab.instance.transform.position = scenePrefab.targetTransform.position;
			scenePrefab.instance.transform.localScale = scenePrefab.targetTransform.localScale;
			scenePrefab.instance.transform.rotation = scenePrefab.targetTransform.rotation;
		}
	}
}
