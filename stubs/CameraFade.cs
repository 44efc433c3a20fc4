// Stand-in for the CameraFade outside script: a timed fade of a full-screen overlay colour.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	private static CameraFade instance;

	/// <summary>
	/// The overlay colour drawn over the screen; its alpha is 1 when the screen is covered.
	/// </summary>
	public static Color overlayColor { get; private set; }

	private Color fadeColor;
	private float startAlpha;
	private float endAlpha;
	private float fadeDuration;
	private float fadeDelay;
	private float elapsed;
	private Action onFinish;
	private bool isFading;

	/// <summary>
	/// Fading in takes the overlay's alpha from 1 to 0, fading out from 0 to 1, over duration seconds
	/// after delay; onFinish runs when it ends. A new fade replaces the running one.
	/// </summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float duration, float delay = 0, Action onFinish = null)
	{
		if (instance == null)
		{
			GameObject fadeObject = new GameObject("CameraFade");
			instance = fadeObject.AddComponent<CameraFade>();
			DontDestroyOnLoad(fadeObject);
		}

		instance.fadeColor = newScreenOverlayColor;
		instance.startAlpha = isFadeIn ? 1f : 0f;
		instance.endAlpha = isFadeIn ? 0f : 1f;
		instance.fadeDuration = duration;
		instance.fadeDelay = delay;
		instance.elapsed = 0;
		instance.onFinish = onFinish;
		instance.isFading = true;
		instance.SetAlpha(instance.startAlpha);
	}

	private void SetAlpha(float alpha)
	{
		Color color = fadeColor;
		color.a = alpha;
		overlayColor = color;
	}

	// Counts frames of real time, so a fade also ends while the game is paused.
	void Update()
	{
		if (!isFading)
		{
			return;
		}

		elapsed += Time.FrameSeconds;
		float progress = fadeDuration <= 0 ? 1f : Mathf.Clamp((elapsed - fadeDelay) / fadeDuration, 0, 1);
		SetAlpha(startAlpha + (endAlpha - startAlpha) * progress);
		if (elapsed >= fadeDelay + fadeDuration)
		{
			isFading = false;
			Action finished = onFinish;
			onFinish = null;
			if (finished != null)
			{
				finished();
			}
		}
	}
}
