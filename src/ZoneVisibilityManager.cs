/*
 * On its first Update, after every Start has run, deactivates each zone whose name digits are not
 * listed in activeZoneNumbers and moves the main camera to this object's position and rotation.
 */
using UnityEngine;
using System.Linq;

public class ZoneVisibilityManager : MonoBehaviour {

	public int[] activeZoneNumbers;
	private bool hasRun = false;

	void Update()
	{
		if (!hasRun)
		{
			hasRun = true;

			Zone[] zoneList = FindObjectsOfType<Zone>();

			foreach (Zone z in zoneList)
			{
				int zoneNumber = Zone.ExtractNumberInt(z.name);
				if (activeZoneNumbers.Any(zoneNumber.Equals)) {
					continue;
				}
				z.gameObject.SetActive(false);
			}

			Camera.main.transform.position = this.transform.position;
			Camera.main.transform.rotation = this.transform.rotation;
		}
	}
}
