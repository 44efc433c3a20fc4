/*
 * A map button for one level, named by its level number, that holds the level's score and award
 * and shows them on child text and quad objects. Buttons start inactive and Activate makes them
 * clickable. A click calls Select, which un-highlights the previous selection, aims the map
 * camera, stores zone, level, score and award in PlayerPrefs and shows the shared go button. The
 * go button and reveal particles are static and looked up by the first button to wake; the
 * selected button is kept in a static property that other map code reads.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public static GameObject selectedLevelButton { get; private set; }
	public int score { get; private set; }
	public int award { get; private set; }
	public bool isButtonActive { get; private set; }
	public GameObject parentZone { get; private set; }
	private static GameObject goButton = null;
	private static GameObject levelRevealParticles;
	
	private const float zOffset = 7.0f;
	
	// Use this for initialization
	void Awake () {
		score = 0;
		award = 0;
		transform.FindChild("ScoreText").GetComponent<TextMesh>().text = string.Empty;
		transform.FindChild("Text").GetComponent<TextMesh>().text = name;
		transform.FindChild("AwardQuad").gameObject.SetActive(false);

		// The static cache outlives its scene, and Unity's null check is also true once the cached
		// object has been destroyed, so reloading the scene triggers a fresh lookup.
		if (goButton == null)
		{
			goButton = GameObject.Find("GoButton");
			goButton.SetActive(false);
			
			levelRevealParticles = GameObject.Find("LevelRevealParticles");
			if (levelRevealParticles)
			{
				levelRevealParticles.particleSystem.Stop();
			}
		}
		
		Deactivate();
	}

	void OnMouseDown()
	{
		if (!isButtonActive)
			return;
		Select(true);
	}
	
	public void SetParentZone(GameObject zone)
	{
		parentZone = zone;
	}

	public void Select(bool saveSelection)
	{
		//Hide the currently selected level
		if (selectedLevelButton)
		{
			selectedLevelButton.GetComponent<Oscillate>().Reset();
			selectedLevelButton.GetComponent<Oscillate>().enabled = false;
			selectedLevelButton.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		
		//Aim camera at this button
		MapManager.AimCameraAtPosition(transform.position, false);
		
		//Store the result of our selection in player preferences
		PlayerPrefs.SetString("Zone", parentZone.name);
		// int.Parse throws unless the GameObject name is a plain integer such as 12.
		PlayerPrefs.SetInt("Level", int.Parse(name));
		PlayerPrefs.SetInt("LevelScore", score);
		PlayerPrefs.SetInt("LevelAward", award);
		
		GetComponent<Oscillate>().enabled = true;
		goButton.SetActive(true);
		
		selectedLevelButton = gameObject;
		transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		
		// When saveSelection is true, as it is from OnMouseDown, the selection is also recorded
		// under separate keys.
		if (saveSelection)
		{
			PlayerPrefs.SetString("SelectedLevel", name);
			PlayerPrefs.SetString("SelectedZone", parentZone.name);
		}
	}
	
	public void Deactivate()
	{
		isButtonActive = false;
		// With the collider off, OnMouseDown no longer fires, which together with isButtonActive
		// keeps an inactive button from being selected.
		collider.enabled = false;
		
		//Change our texture to look in-active
		transform.FindChild("Image").gameObject.renderer.material.color = new Color(0.5f, 0.5f, 0.75f);
		
		transform.FindChild("Text").gameObject.renderer.enabled = false;
	}
	public void Activate(bool showEffects)
	{
		collider.enabled = true;
		isButtonActive = true;
		transform.FindChild("Image").gameObject.renderer.material.color = new Color(0.0f, 1.0f, 0.0f);
		
		transform.FindChild("Text").gameObject.renderer.enabled = true;
		
		if (showEffects)
		{
			levelRevealParticles.transform.position = transform.position;
			levelRevealParticles.particleSystem.time = 0;
			levelRevealParticles.particleSystem.Play();
		}
		
		//Aim camera at this button
		MapManager.AimCameraAtPosition(transform.position, false);
	}
	
	public void SetScore(int levelScore)
	{
		score = levelScore;
		if (score == 0)
		{
			transform.FindChild("ScoreText").GetComponent<TextMesh>().text = string.Empty;
		}
		else
		{
			transform.FindChild("ScoreText").GetComponent<TextMesh>().text = string.Empty + score;
		}
	}
	
	public void SetAward(int levelAward)
	{
		award = levelAward;
		if (levelAward >= 1)
		{
			transform.FindChild("AwardQuad").gameObject.SetActive(true);
			// The ColorSwitcher index is the award minus one, so award 2 picks index 1; award 3
			// also enlarges the quad by 1.3.
			transform.FindChild("AwardQuad").gameObject.GetComponent<ColorSwitcher>().SwitchColor(levelAward-1);
			if (levelAward == 3)
			{
				transform.FindChild("AwardQuad").transform.localScale *= 1.3f;
			}
		}
	}
}
