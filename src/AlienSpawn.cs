/*
 * Spawns aliens from a pool of child objects. Start resets and deactivates every child.
 * AttemptActivation takes the first inactive child, picks a position according to spawnType and
 * activates it with a target offset drawn from the same random multiplier. activeCount counts
 * children that are live, unhit hostile aliens.
 */
using UnityEngine;

public class AlienSpawn : Container {

	public enum SpawnType { WithinCollider, WholeScreen, ScreenEdges, ScreenEdgesTopBottom, ScreenEdgesLeftRight}
	public SpawnType spawnType;
	public float screenEdgeBuffer = 0.25f;
	public int levelToActivate = 1;

	// Use this for initialization
	void Start () {
		Reset();
	}
	
	public void Reset() {
		for (int i=0; i < transform.childCount; i++) {
			transform.GetChild(i).GetComponent<Alien>().Reset();
			transform.GetChild(i).gameObject.SetActive(false);
		}	
	}

	public int activeCount {
		get {
			int activeCount = 0;
			for (int i=0; i < transform.childCount; i++) {
				if (transform.GetChild(i).gameObject.activeSelf && 
				    !transform.GetChild(i).GetComponent<Alien>().isHit && 
					!transform.GetChild(i).GetComponent<Alien>().isFriendly) {
					activeCount++;
				}
			}
			return activeCount;
		}
	}

	/// <summary>
	/// Returns true only when a hostile alien was spawned; it returns false for a friendly alien or
	/// when every child is already active.
	/// </summary>
	public bool AttemptActivation(float alienVelocityMultiplier, Vector3 targetOffsetExtents) {
		for (int i=0; i < transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;
			if (!child.activeSelf) {
				Vector3 position = transform.position;
				Vector3 offsetMultiplier;
				offsetMultiplier.x = Random.Range(-1f,1f);
				offsetMultiplier.y = Random.Range(-1f,1f);
				offsetMultiplier.z = 0;

				if (spawnType == SpawnType.WithinCollider) {
					if (!collider) {
						// Without a collider the alien spawns at the spawner's own position.
						DebugEx.LogError("No collider on "+name);
					}
					else {
						position += Vector3.Scale(offsetMultiplier, collider.bounds.extents);
					}
				} 
				else if (spawnType == SpawnType.WholeScreen) {
					// The screen is inset by screenEdgeBuffer on each side; at 0.25 on an 800
					// pixel width this spans 200 to 600. That range is then mapped to world space
					// at the spawner's depth from the camera.
					float screenEdgeBufferX = Screen.width * screenEdgeBuffer;
					float screenEdgeBufferY = Screen.height * screenEdgeBuffer;
					float zDistance = transform.position.z - Camera.main.transform.position.z;
					Vector3 a0 = new Vector3(screenEdgeBufferX, screenEdgeBufferY, zDistance);
					Vector3 a1 = new Vector3(Screen.width - screenEdgeBufferX, Screen.height - screenEdgeBufferY, zDistance);
					a0 = Camera.main.ScreenToWorldPoint(a0);
					a1 = Camera.main.ScreenToWorldPoint(a1);
					Vector3 extents = (a1 - a0) / 2;
					Vector3 center = a0 + extents;
					position = center;
					position += Vector3.Scale(extents, offsetMultiplier);
				}

				else if (spawnType == SpawnType.ScreenEdges || 
					spawnType == SpawnType.ScreenEdgesTopBottom || 
					spawnType == SpawnType.ScreenEdgesLeftRight) {
					float screenEdgeBufferX = Screen.width * screenEdgeBuffer;
					float screenEdgeBufferY = Screen.height * screenEdgeBuffer;
					float zDistance = transform.position.z - Camera.main.transform.position.z;
					Vector3 a0 = new Vector3(screenEdgeBufferX, screenEdgeBufferY, zDistance);
					Vector3 a1 = new Vector3(Screen.width - screenEdgeBufferX, Screen.height - screenEdgeBufferY, zDistance);
					// Because && binds before ||, LeftRight always chooses a side edge,
					// ScreenEdges chooses one half the time, and every other case uses top or
					// bottom. Forcing that axis to ±1 puts the spawn on the inset rectangle's
					// edge.
					if ((spawnType == SpawnType.ScreenEdgesLeftRight) || (spawnType == SpawnType.ScreenEdges)&&(Random.Range(0,2)==0)) {
						offsetMultiplier.x = -1;
						if (Random.Range(0,2)==0) { offsetMultiplier.x = 1; }
					}
					else {
						offsetMultiplier.y = -1;
						if (Random.Range(0,2)==0) { offsetMultiplier.y = 1; }
					}					
					a0 = Camera.main.ScreenToWorldPoint(a0);
					a1 = Camera.main.ScreenToWorldPoint(a1);
					Vector3 extents = (a1 - a0) / 2;
					Vector3 center = a0 + extents;
					position = center;
					position += Vector3.Scale(extents, offsetMultiplier);
				}

				// The target offset reuses offsetMultiplier, so the alien's aim leans the same way
				// as its spawn point when targetOffsetExtents is positive.
				child.GetComponent<Alien>().Activate(position, Vector3.Scale(offsetMultiplier,targetOffsetExtents), alienVelocityMultiplier);
				if (child.GetComponent<Alien>().isFriendly) {
					return false;
				}
				else {
					return true;
				}
			}
		}
		return false;
	}
}
