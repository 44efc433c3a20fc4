/*
 * Creates poolSize copies of prefab in Awake and parks them inactive under this object. Each copy
 * gets a PooledGameObject pointing back to this pool. GetNextObject hands the copies out in
 * round-robin order.
 */
using UnityEngine;

public class GameObjectPool : MonoBehaviour {
    public GameObject prefab;
    public int poolSize = 0;

    private int index = 0;
    private Vector3 startingScale;
    private GameObject[] objectArray;

    void Awake() {
        // A pool size of zero creates no array and no objects.
        if (poolSize == 0) {
            return;
        }

        objectArray = new GameObject[poolSize];
        for (int i = 0; i < objectArray.Length; i++) {
            objectArray[i] = Instantiate(prefab) as GameObject;

            PooledGameObject pgo = objectArray[i].AddComponent<PooledGameObject>();
            pgo.parentPool = this;
            objectArray[i].transform.parent = this.transform;
            objectArray[i].SetActive(false);
        }

        startingScale = prefab.transform.localScale;
    }

    public GameObject GetNextObject() {
        // Cycles whether or not an object is still in use; with size 3 the indices go 0, 1, 2, 0.
        // A reused object is detached from this parent, reset to the prefab's scale and activated.
        int objectIndex = index % objectArray.Length;
        index++;

        objectArray[objectIndex].transform.parent = null;
        objectArray[objectIndex].transform.localScale = startingScale;

        objectArray[objectIndex].SetActive(true);

        return objectArray[objectIndex];
    }
}
