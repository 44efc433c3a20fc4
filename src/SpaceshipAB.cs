/*
 * Fades a damage overlay. FlashDamage sets its alpha to 0.7 and shakes the main camera, then
 * Update lowers alpha by 2 per second, clearing it in 0.35 s.
 */
using UnityEngine;

public class SpaceshipAB : MonoBehaviour
{
	public GameObject damageOverlay;
	private bool wasOverlayShowing;

	void Start()
	{
	}

	void Update()
	{
		if (damageOverlay.renderer.material.color.a > 0)
		{
			Color color = damageOverlay.renderer.material.color;
			color.a -= Time.deltaTime * 2f;
			damageOverlay.renderer.material.color = color;
		}

		wasOverlayShowing = damageOverlay.activeSelf;
	}

	public void FlashDamage()
	{
		damageOverlay.SetActive(true);

		Color color = damageOverlay.renderer.material.color;
		color.a = .7f;
		damageOverlay.renderer.material.color = color;

		Camera.main.GetComponent<ShakeCamera>().DoCameraShake();
	}
}
