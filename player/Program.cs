using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The player: loads the first scene, then runs one command a line from standard input, echoing
/// each before what it prints. PlayerPrefs are read from and written back to PlayerPrefs.txt.
/// </summary>
public static class Player
{
	const string PrefsFile = "PlayerPrefs.txt";

	public static int Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (File.Exists(PrefsFile))
		{
			Engine.PrefsFromText(File.ReadAllText(PrefsFile));
		}
		Scenes.Register();
		Engine.LoadFirstScene(args.Length > 0 ? args[0] : "SplashScene");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(Execute(line));
		}
		File.WriteAllText(PrefsFile, Engine.PrefsToText());
		return 0;
	}

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return string.Empty;
		}
		try
		{
			switch (words[0])
			{
				case "wait":
					Engine.Run(Number(words[1]));
					return string.Empty;
				case "tap":
					Vector2 point = words.Length == 3 ? new Vector2(Number(words[1]), Number(words[2])) : ScreenPointOf(line.Trim().Substring(4).Trim());
					Touch(new[] { point }, new[] { point }, 0);
					return string.Empty;
				case "drag":
					Touch(new[] { new Vector2(Number(words[1]), Number(words[2])) }, new[] { new Vector2(Number(words[3]), Number(words[4])) }, 10);
					return string.Empty;
				case "pinch":
					float half = Number(words[1]) / 2;
					Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
					Vector2 apart = new Vector2(100, 0);
					Vector2 spread = new Vector2(half, 0);
					Touch(new[] { center - apart, center + apart }, new[] { center - apart - spread, center + apart + spread }, 10);
					return string.Empty;
				case "key":
					Engine.KeysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					Engine.Frame();
					return string.Empty;
				case "focus":
					Engine.SendToAll("OnApplicationFocus", true);
					return string.Empty;
				case "show":
					return Show();
				case "prefs":
					return Engine.PrefsToText().Replace("\t", " ");
			}
			return "unknown command: " + words[0] + "\n";
		}
		catch (FormatException e)
		{
			return CannotRun(line, e);
		}
		catch (IndexOutOfRangeException e)
		{
			return CannotRun(line, e);
		}
		catch (ArgumentException e)
		{
			return CannotRun(line, e);
		}
	}

	static string CannotRun(string line, Exception e)
	{
		return "cannot run '" + line + "': " + e.Message + "\n";
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>The centre of a GUITexture's screen rect, else the main camera's screen point of
	/// the object's position.</summary>
	static Vector2 ScreenPointOf(string name)
	{
		GameObject target = GameObject.Find(name);
		if (!target)
		{
			throw new ArgumentException("no active object named " + name);
		}
		if (target.guiTexture)
		{
			return target.guiTexture.GetScreenRect().center;
		}
		return Camera.main.WorldToScreenPoint(target.transform.position);
	}

	/// <summary>Fingers that begin at the start points, move to the end points over the given
	/// number of frames, and lift on the frame after; then one frame with no touch.</summary>
	static void Touch(Vector2[] from, Vector2[] to, int moveFrames)
	{
		Vector2[] last = (Vector2[])from.Clone();
		for (int frame = 0; frame <= moveFrames + 1; frame++)
		{
			Engine.Touches.Clear();
			for (int i = 0; i < from.Length; i++)
			{
				Vector2 position = frame == 0 ? from[i] : from[i] + (to[i] - from[i]) * (Math.Min(frame, moveFrames + 0f) / Math.Max(moveFrames, 1));
				TouchPhase phase = frame == 0 ? TouchPhase.Began : (frame > moveFrames ? TouchPhase.Ended : TouchPhase.Moved);
				Engine.Touches.Add(new Touch { position = position, deltaPosition = position - last[i], phase = phase });
				last[i] = position;
			}
			Engine.Frame();
		}
		Engine.Touches.Clear();
		Engine.Frame();
	}

	static string Show()
	{
		List<string> lines = new List<string>();
		lines.Add("scene: " + Application.loadedLevelName);
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
		{
			if (text.text != string.Empty)
			{
				lines.Add(text.name + ": " + text.text.Replace("\n", "\\n"));
			}
		}
		foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>())
		{
			if (text.text != string.Empty)
			{
				lines.Add(text.name + ": " + text.text.Replace("\n", "\\n"));
			}
		}
		foreach (GuiItem item in Engine.Labels)
		{
			lines.Add("label: " + (item.text ?? "[" + item.texture.name + "]").Replace("\n", "\\n"));
		}
		if (Engine.LastUrl != null)
		{
			lines.Add("url: " + Engine.LastUrl);
		}
		if (Time.timeScale != 1)
		{
			lines.Add("timeScale: " + Time.timeScale);
		}
		return string.Join("\n", lines) + "\n";
	}
}
