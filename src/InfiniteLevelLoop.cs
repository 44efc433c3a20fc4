/*
 * Tiles a background object in Start. It finds the object by name, reads its collider's bounds
 * size and instantiates eight copies around it. Update returns early when setup failed.
 */
using UnityEngine;

public class InfiniteLevelLoop : MonoBehaviour {
    public enum LoopAxis {
        X,
        Z,
        XandZ,
    }

    public GameObject referenceObject;
    public LoopAxis loopAxis = LoopAxis.XandZ;

    public string backgroundObjectName = "Terrain";
    public GameObject[] loopedObjects;

    private GameObject backgroundObject;
    private Vector3 size;

	void Start () {
        backgroundObject = GameObject.Find(backgroundObjectName);

        if (!backgroundObject) {
            Debug.LogError("InfiniteLevelLoop: background object not found - " + backgroundObjectName);
            return;
        }

        // Clearing backgroundObject marks setup as failed, which Update checks.
        if (backgroundObject.collider == null) {
            Debug.LogError("InfiniteLevelLoop: no collider on background object - " + backgroundObject.name);
            backgroundObject = null;
            return;
        }

        size = backgroundObject.collider.bounds.size;

        // With size 100×100 and the original at x 0, z 0: copies 0 to 2 go to x -100 at z -100, 0
        // and 100; copies 3 and 4 to x 0 at z -100 and 100; copies 5 to 7 to x 100 at z -100, 0
        // and 100.
        for (int i = 0; i < 8; i++) {
            Vector3 addPosition = backgroundObject.transform.position;

            if (i < 3) {
                addPosition.x -= size.x;
                // z is set as an absolute value rather than offset from the original's z, like x
                // in the middle column.
                addPosition.z = -size.z + i * size.z;
            }
            else if(i < 5){
                addPosition.x = 0f;
                addPosition.z = -size.z + (i-3) * (size.z * 2f);
            }
            else {
                addPosition.x += size.x;
                addPosition.z = -size.z + (i-5) * size.z;
            }


            GameObject.Instantiate(backgroundObject, addPosition,backgroundObject.transform.rotation);
        }
	}
	
	void Update () {
        if (backgroundObject == null)
            return;
	}
}
