// Stand-in for Unity's static services: time, screen, application, input, player prefs, resources,
// logging, the handheld activity indicator and the immediate-mode GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum AndroidActivityIndicatorStyle { Large }
	public enum TransparencySortMode { Perspective, CustomAxis }
	public enum TextAnchor { MiddleCenter }
	public enum TouchPhase { Began, Moved, Ended }
	public enum KeyCode { A, C, L, Q, W, X, Z, Escape, F1 }

	public static class Time
	{
		public const float FrameSeconds = 0.02f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// Fixed at 0.02 and read-only, where Unity's fixedDeltaTime defaults to 0.02 but can be
		/// set.
		/// </summary>
		public static float fixedDeltaTime { get { return FrameSeconds; } }
		public static float timeScale = 1;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			timeScale = 1;
		}

		internal static void Advance()
		{
			deltaTime = FrameSeconds * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameSeconds;
		}
	}

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Engine.QuitRequested = true; }

		/// <summary>
		/// Only records and logs the address and opens nothing, where Unity hands the address to
		/// the system.
		/// </summary>
		public static void OpenURL(string url)
		{
			Engine.LastUrl = url;
			Debug.Log("OpenURL: " + url);
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches { get { return Engine.Touches.ToArray(); } }
		public static int touchCount { get { return Engine.Touches.Count; } }
		public static Touch GetTouch(int index) { return Engine.Touches[index]; }
		public static bool mousePresent { get { return Engine.MousePresent; } }

		// On a phone the mouse position follows the first touch.
		public static Vector3 mousePosition
		{
			get { return Engine.Touches.Count > 0 ? (Vector3)Engine.Touches[0].position : Engine.MousePosition; }
		}

		public static bool GetMouseButton(int button) { return Engine.MouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return Engine.MouseDown[button]; }
		public static bool GetKeyDown(KeyCode key) { return Engine.KeysDown.Contains(key); }
		public static bool GetButton(string buttonName) { return Engine.ButtonsHeld.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return Engine.ButtonsDown.Contains(buttonName); }
	}

	public static class PlayerPrefs
	{
		public static int GetInt(string key)
		{
			object value;
			return Engine.prefs.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			return Engine.prefs.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
		}

		public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
		public static void SetString(string key, string value) { Engine.prefs[key] = value; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in Engine.LoadAllResources(path))
			{
				if (o is T) { found.Add((T)o); }
			}
			return found.ToArray();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("Log: " + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	public static class Handheld
	{
		/// <summary>
		/// The style is ignored, while Unity applies it to the indicator.
		/// </summary>
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { Engine.ActivityIndicatorOn = true; }
		public static void StopActivityIndicator() { Engine.ActivityIndicatorOn = false; }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public TextAnchor alignment;

		public Vector2 CalcSize(GUIContent content)
		{
			// Size is guessed from the character count rather than from the font's glyphs as in
			// Unity: 0.6 of the font size per character, 1.2 of it for the line height, and 13
			// when the size is unset. For example, "abc" at size 10 gives (18, 12).
			float size = fontSize == 0 ? 13 : fontSize;
			return new Vector2(content.text.Length * size * 0.6f, size * 1.2f);
		}
	}

	public class GUISkin
	{
		public Font font;
		public GUIStyle label = new GUIStyle();

		public GUIStyle GetStyle(string styleName) { return styleName == "Label" ? label : new GUIStyle(); }
	}

	/// <summary>Draws nothing: each label, button and texture of a frame is kept in
	/// Engine.Labels, at its screen rect (clipped by the open group, then through GUI.matrix's
	/// scale and position), for the host to read.</summary>
	public static class GUI
	{
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static readonly Stack<Rect> clips = new Stack<Rect>();
		static Vector2 offset;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static Matrix4x4 matrix;
		public static GUISkin skin = new GUISkin();

		internal static void Reset()
		{
			groups.Clear();
			clips.Clear();
			offset = new Vector2(0, 0);
			color = contentColor = Color.white;
			matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
		}

		static Rect Record(Rect position, string text, Texture texture)
		{
			Rect screenRect = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			if (clips.Count > 0) { screenRect = Clip(screenRect, clips.Peek()); }
			screenRect = new Rect(screenRect.x * matrix.scale.x + matrix.position.x, screenRect.y * matrix.scale.y + matrix.position.y,
				screenRect.width * matrix.scale.x, screenRect.height * matrix.scale.y);
			Engine.Labels.Add(new GuiItem { rect = screenRect, text = text, texture = texture, color = color });
			return screenRect;
		}

		public static void Label(Rect position, string text) { Record(position, text, null); }
		/// <summary>
		/// The style is ignored, so its font, size and alignment do not change the recorded item,
		/// unlike Unity.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record(position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Record(position, null, image); }
		/// <summary>
		/// Returns true on the frame a touch begins or the left mouse button goes down inside the
		/// rect, while Unity's GUI.Button reports a click on release.
		/// </summary>
		public static bool Button(Rect position, string text) { return Pressed(Record(position, text, null)); }
		public static bool Button(Rect position, Texture image) { return Pressed(Record(position, null, image)); }

		// GUI y runs down from the top of the screen.
		static bool Pressed(Rect screenRect)
		{
			foreach (Touch touch in Engine.Touches)
			{
				if (touch.phase == TouchPhase.Began && screenRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
				{
					return true;
				}
			}
			Vector3 mouse = Engine.MousePosition;
			return Engine.MouseDown[0] && screenRect.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
		}

		static Rect Clip(Rect a, Rect b)
		{
			float x = Mathf.Max(a.x, b.x), y = Mathf.Max(a.y, b.y);
			return new Rect(x, y, Mathf.Max(0, Mathf.Min(a.xMax, b.xMax) - x), Mathf.Max(0, Mathf.Min(a.yMax, b.yMax) - y));
		}

		// A group moves what is drawn in it to its corner and clips it to its rect.
		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
			Rect area = new Rect(offset.x, offset.y, position.width, position.height);
			clips.Push(clips.Count > 0 ? Clip(area, clips.Peek()) : area);
		}

		public static void EndGroup()
		{
			offset = groups.Pop();
			clips.Pop();
		}
	}
}
