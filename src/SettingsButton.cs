/*
 * Creates a hidden copy of the SettingsOverlay resource at start and toggles it on each tap of
 * this object's Button.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour 
{

	private GameObject settingsOverlay;

	void Start()
	{
		GameObject overlayResource = Resources.Load("SettingsOverlay") as GameObject;
		settingsOverlay = Instantiate(overlayResource) as GameObject;
		settingsOverlay.SetActive(false);
	}

	void Update()
	{
		if (GetComponent<Button>().IsTapped())
		{
			if (settingsOverlay.activeSelf)
			{
				settingsOverlay.SetActive(false);
			}
			else
			{
				settingsOverlay.SetActive(true);
			}
		}
	}
}
