/*
 * Clones the first child instanceCount times in Awake, so the pool ends with instanceCount plus
 * one children.
 */
using UnityEngine;

public class Container : MonoBehaviour {

	public int instanceCount = 100;
	
	void Awake () {
		GameObject sample = transform.GetChild(0).gameObject;
		for (int i=0; i < instanceCount; i++) {
			GameObject newO = Instantiate(sample) as GameObject;
			newO.transform.parent = this.transform;
		}
	}
}
