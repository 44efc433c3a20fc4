/*
 * Wraps each child's position around this object's collider bounds, moving it by one box size
 * whenever it leaves the box on any axis.
 */
using UnityEngine;

public class ConstrainObjects : MonoBehaviour {

	void Update () {
		for (int i=0; i < transform.childCount; i++) {
			Bounds b = collider.bounds;
			Vector3 cp = transform.GetChild(i).position;
			if (cp.x > b.max.x) { cp.x -= b.size.x; }
			if (cp.x < b.min.x) { cp.x += b.size.x; }
			
			if (cp.y > b.max.y) { cp.y -= b.size.y; }
			if (cp.y < b.min.y) { cp.y += b.size.y; }

			if (cp.z > b.max.z) { cp.z -= b.size.z; }
			if (cp.z < b.min.z) { cp.z += b.size.z; }
			
			transform.GetChild(i).position = cp;
		}
	}
}
