/*
 * Describes one SceneLoader entry: its prefab source, placement, parent, persistence and starting
 * active state, plus the instance it produced.
 */
using UnityEngine;

[System.Serializable]
public class ScenePrefab
{
	public string resourceName = string.Empty;
	
	public string resourcePath = string.Empty;
	
	public bool persistAcrossScenes = true;

	public bool isActiveOnSceneStart = true;
	
	public GameObject prefab;
	
	public Transform targetTransform;
	
	public GameObject instance;
	
	public Transform parent;
}
