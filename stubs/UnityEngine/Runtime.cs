// Stand-in for the Unity engine's runtime services: Time, Input (set by the host each frame), Screen,
// Application, PlayerPrefs (a JSON file), Resources (text assets beside the program), Debug and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += step;
		}
	}

	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Mouse button 0 and Escape, as the host sets them for the next frame; touches mirror the mouse.</summary>
	public static class Input
	{
		private static bool _down, _up, _held, _escape;

		public static Vector3 mousePosition { get; private set; }

		public static void SetMouseDown(Vector2 pos) { mousePosition = pos; _down = _held = true; }
		public static void SetMouseUp(Vector2 pos) { mousePosition = pos; _up = true; _held = false; }
		public static void SetEscapeDown() { _escape = true; }

		/// <summary>Moves the pointer while the button is held: a drag.</summary>
		public static void SetMousePosition(Vector2 pos) { mousePosition = pos; }

		internal static void EndFrame() { _down = _up = _escape = false; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && _escape; }

		public static int touchCount { get { return _down || _up || _held ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			return new Touch { position = mousePosition, phase = _down ? TouchPhase.Began : (_up ? TouchPhase.Ended : TouchPhase.Moved) };
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }

		/// <summary>Destroys the scene's objects and builds the level again at the end of this frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }

		public static void Quit() { Engine.quitRequested = true; }
	}

	/// <summary>A string store kept in the JSON file at FilePath, written on each change.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;
		private static string _path;

		public static string FilePath
		{
			get { return _path; }
			set { _path = value; _values = null; }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
					_values = _path != null && File.Exists(_path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path))
						: new Dictionary<string, string>();
				return _values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; Save(); }

		public static void DeleteKey(string key) { Values.Remove(key); Save(); }

		public static void Save()
		{
			if (_path != null) File.WriteAllText(_path, JsonSerializer.Serialize(Values));
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		/// <summary>The text file Resources/PATH.txt beside the program, or null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, bytes = File.ReadAllBytes(file) } : null;
		}
	}

	public static class Debug
	{
		/// <summary>A release build.</summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>The built-in layers and the project's own, as its layer settings name them.</summary>
	public static class LayerMask
	{
		private static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Indicator" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(_layers, layerName); }
	}
}
