// Stand-in for the Unity engine: not Unity, only the members that the scripts in src/ call, with
// Unity's names, plus Engine, the loop that a host drives: it loads a scene's objects, sends them
// Awake and Start, and runs frames (Update, then the coroutines, then OnGUI). Nothing is rendered
// or heard: the GUI calls record what they would draw, and AudioSource.Play records the clip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero => new Vector2();
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() => "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")";
	}

	public class Texture2D
	{
	}

	public class AudioClip
	{
		public string name;
	}

	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component
		{
			T component = Activator.CreateInstance<T>();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

		/// <summary>
		/// Calls the method on every component that has one; like Unity, reports a message that no
		/// component receives rather than throwing.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!Engine.Send(this, methodName, value))
			{
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.activeSelf && o.tag == tag);
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Collider : Component
	{
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
	}

	public class Canvas : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			Engine.Resume(coroutine);
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal double until;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	/// <summary>
	/// Kept in memory for the run; as in Unity, a key read as another type than it holds gives the
	/// default.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => prefs.GetValueOrDefault(key) is int value ? value : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key, string defaultValue = "") => prefs.GetValueOrDefault(key) is string value ? value : defaultValue;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	/// <summary>
	/// Loads nothing: what the game asks for is recorded in SceneManager.asked for the host.
	/// </summary>
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) => SceneManager.LoadScene(index);
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static void Quit() => SceneManager.asked = "quit";
	}

	public class GUISkin
	{
	}

	public class GUIStyle
	{
		public static implicit operator GUIStyle(string styleName) => new GUIStyle();
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static void Label(Rect position, string text, GUIStyle style) => Engine.Draw("Label", text, position.ToString());
		public static bool Button(Rect position, string text, GUIStyle style) => Engine.Draw("Button", text, position.ToString());
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;

		public static void EndScrollView()
		{
		}

		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Engine.Draw("Button", text);

		public static string TextArea(string text, params GUILayoutOption[] options)
		{
			Engine.Draw("TextArea", text);
			return text;
		}
	}

	/// <summary>
	/// The engine's loop, driven by the host: a scene is loaded, then frames are run.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Length of one frame when a host runs frames for a while.
		/// </summary>
		const float step = 0.1f;
		/// <summary>
		/// Text of the button that the host clicks in the next frame's OnGUI.
		/// </summary>
		public static string click;
		/// <summary>
		/// What the last OnGUI pass drew, a line each.
		/// </summary>
		public static readonly List<string> drawn = new List<string>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static double time;

		/// <summary>
		/// Drops the scene before, runs build to create the new one's objects, then sends Awake and
		/// Start. Every load starts with time running.
		/// </summary>
		public static void LoadScene(int buildIndex, Action build)
		{
			objects.Clear();
			coroutines.Clear();
			drawn.Clear();
			Time.timeScale = 1;
			SceneManager.asked = null;
			Application.loadedLevel = buildIndex;
			build();
			SendAll("Awake");
			SendAll("Start");
		}

		/// <summary>
		/// One frame of the given seconds, scaled by Time.timeScale; a click waiting is delivered in
		/// an OnGUI pass of its own, before the pass that is recorded.
		/// </summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			SendAll("Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (time >= coroutine.until)
				{
					Resume(coroutine);
				}
			}
			if (click != null)
			{
				SendAll("OnGUI");
				click = null;
			}
			drawn.Clear();
			SendAll("OnGUI");
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / step); i++)
			{
				Frame(step);
			}
		}

		internal static void Resume(Coroutine coroutine)
		{
			coroutines.Remove(coroutine);
			if (coroutine.routine.MoveNext())
			{
				coroutine.until = time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
				coroutines.Add(coroutine);
			}
		}

		internal static bool Draw(string kind, string text, string position = "")
		{
			drawn.Add((kind + " \"" + text + "\" " + position).TrimEnd());
			return text == click;
		}

		static void SendAll(string message)
		{
			foreach (GameObject o in objects)
			{
				Send(o, message, null);
			}
		}

		internal static bool Send(GameObject target, string message, object value)
		{
			bool received = false;
			foreach (Component component in target.components)
			{
				MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
				{
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
					received = true;
				}
			}
			return received;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Scrollbar : MonoBehaviour
	{
		public float size;
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Loads nothing: records the scene that the game asked for, or "quit", for the host to show.
	/// </summary>
	public static class SceneManager
	{
		public static string asked;
		public static void LoadScene(int sceneBuildIndex) => asked = "build index " + sceneBuildIndex;
		public static void LoadScene(string sceneName) => asked = sceneName;
	}
}
