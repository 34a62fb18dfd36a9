// Stand-in for the Unity engine: the members that src/Assets and the example call, and Host, the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Returns components of every object in the scene list, inactive ones too; Unity's
		/// FindObjectsOfType leaves out inactive objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() {
			return Host.Scene.SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		List<GameObject> children = new List<GameObject>();

		public GameObject(GameObject parent = null) {
			Host.Scene.Add(this);
			if (parent != null)
				parent.children.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		internal IEnumerable<Component> Tree() {
			return components.Concat(children.SelectMany(child => child.Tree()));
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public T GetComponent<T>() { return gameObject.components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.Tree().OfType<T>().ToArray(); }
	}

	public class MonoBehaviour : Component {}
	public class Sprite : Object {}
	public class AudioClip : Object {}

	public class Animator : Component {
		public string state;
		public bool playing;
		/// <summary>
		/// Only records the state and sets playing; no clip advances and no animation event fires,
		/// so playing stays true until the caller clears it, unlike Unity.
		/// </summary>
		public void Play(string stateName) { state = stateName; playing = true; }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 forward { get { return new Vector3 { z = 1 }; } }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			var sin = (float)Math.Sin(angle * Math.PI / 360);
			return new Quaternion { x = axis.x * sin, y = axis.y * sin, z = axis.z * sin, w = (float)Math.Cos(angle * Math.PI / 360) };
		}
	}

	public class RectTransform {
		public Quaternion localRotation;
	}

	public static class Screen {
		public static int width, height;
		public static bool fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Random {
		public static int Range(int min, int max) { return System.Random.Shared.Next(min, max); }
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool quitRequested;
		public static void LoadLevel(string name) { loadedLevelName = name; }
		public static void Quit() { quitRequested = true; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
	}

	public static class PlayerPrefs {
		static string file { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, string> Load() {
			return !File.Exists(file) ? new Dictionary<string, string>()
				: File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
		}

		public static string GetString(string key, string defaultValue) {
			string value;
			return Load().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			var all = Load();
			all[key] = value;
			File.WriteAllLines(file, all.Select(pair => pair.Key + "=" + pair.Value));
		}

		public static int GetInt(string key, int defaultValue) { return int.Parse(GetString(key, defaultValue.ToString())); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
	}

	public static class Host {
		internal static List<GameObject> Scene = new List<GameObject>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static void NewScene() { Scene.Clear(); }
		public static void Start() { Send("Awake"); Send("Start"); }
		public static void Frame() { Send("Update"); keys.Clear(); }
		public static void Press(KeyCode key) { keys.Add(key); }

		/// <summary>
		/// Every scene component gets the message, inactive objects included; Unity calls none of
		/// Awake, Start or Update on inactive objects.
		/// </summary>
		static void Send(string message) {
			foreach (var component in Object.FindObjectsOfType<Component>()) {
				var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(component, null);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
		public RectTransform rectTransform = new RectTransform();
	}

	public class Button : Component {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			Action listeners;
			public void AddListener(Action listener) { listeners += listener; }
			public void Invoke() { if (listeners != null) listeners(); }
		}
	}
}
