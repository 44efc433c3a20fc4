/*
 * Save records a prefab name in PlayerPrefs, keyed by a Resources path. Load appends that stored
 * name to the path and loads it, falls back to path plus defaultName when that does not load as a
 * GameObject, and returns null if neither loads.
 */
using UnityEngine;

public class PrefabSelection : MonoBehaviour
{	
	public static GameObject Load(string path, string defaultName){	
		string nameFromPlayerPrefs = PlayerPrefs.GetString(path);

		GameObject objectFromPlayerPrefs = Resources.Load(path + nameFromPlayerPrefs) as GameObject;
		
		//if an invalid prefab name was set -- load the default
		if(objectFromPlayerPrefs == null){
			Debug.Log ("PrefabSelection: Load() resource not found '" + path + nameFromPlayerPrefs + "'.  Loading default...");
			
			objectFromPlayerPrefs = Resources.Load(path + defaultName) as GameObject;
			
			if(objectFromPlayerPrefs == null){
				Debug.LogError ("PrefabSelection: Load() unable to load default resource '" + path + defaultName + "'");
			}
		}
			
		return objectFromPlayerPrefs;
	}
	
	public static void Save(string path, string name){
		PlayerPrefs.SetString(path, name);
	}
}
