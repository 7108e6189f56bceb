// Stand-in for the Unity engine, the host: only the members the scripts call, plus a small host side
// (Host: frames, messages, coroutines, InvokeRepeating; SceneManager's build list and scene builder).
// No physics or rendering: velocities are only kept, and OpenURL only records the URL.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static float time;
		internal static readonly List<Component> Fresh = new List<Component>();
		internal static readonly List<Object> Doomed = new List<Object>();
		// at < 0: waits for the end of the frame
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> waiting = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static readonly List<(MonoBehaviour owner, string method, float at, float rate)> repeating = new List<(MonoBehaviour, string, float, float)>();

		public static void Reset() {
			Clear();
			time = 0;
			PlayerPrefs.saved.Clear();
			Application.opened.Clear();
			Application.isEditor = false;
			AndroidJavaObject.CurrentActivity.started.Clear();
		}

		internal static void Clear() {
			Objects.Clear(); Fresh.Clear(); Doomed.Clear(); waiting.Clear(); repeating.Clear();
		}

		public static void Frame(float length) {
			time += length;
			var fresh = Fresh.Where(c => c.gameObject.activeSelf).ToArray();
			Fresh.RemoveAll(fresh.Contains);
			foreach (var c in fresh) Call(c, "Awake");
			foreach (var c in fresh) Call(c, "Start");
			foreach (var g in Objects.Where(g => g.activeSelf).ToArray())
				foreach (var c in g.components.ToArray())
					if ((c as Behaviour)?.enabled != false) Call(c, "Update");
			for (int i = 0; i < repeating.Count; i++)
				for (var r = repeating[i]; r.at <= time; r.at += r.rate, repeating[i] = r) Call(r.owner, r.method);
			Resume(w => w.at >= 0 && w.at <= time);
			Resume(w => w.at < 0);
			foreach (var o in Doomed) Objects.Remove(o as GameObject);
			Doomed.Clear();
			Input.touches = new Touch[0];
			Input.mouseUp = false;
		}

		static void Resume(Func<(MonoBehaviour owner, IEnumerator routine, float at), bool> due) {
			foreach (var w in waiting.Where(due).ToArray()) {
				waiting.Remove(w);
				if (Objects.Contains(w.owner.gameObject)) Step(w.owner, w.routine);
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine) {
			if (!routine.MoveNext()) return;
			var at = routine.Current is WaitForSeconds w ? time + w.seconds : routine.Current is WaitForEndOfFrame ? -1 : time;
			waiting.Add((owner, routine, at));
		}

		// Calls a message by name, public or not, with the argument if it takes one.
		public static void Call(object target, string message, object argument = null) {
			var m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument });
		}
	}

	public class Object {
		public string name;

		/// <summary>
		/// Removal waits for the end of Host.Frame and applies only to GameObjects. In this stub,
		/// destroying a component does nothing, while Unity removes it.
		/// </summary>
		public static void Destroy(Object obj) => Host.Doomed.Add(obj);
		// The clone is active, as one made from a prefab.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			// Only the name, tag and pose are copied. In this stub the clone has none of the
			// original's components, unlike Unity, which copies them all.
			var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.Objects.Add(this);
		}
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.activeSelf && g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects.Where(g => g.activeSelf && g.tag == tag).ToArray();
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			// Here Awake and Start wait for the next Host.Frame and run only if the object is
			// active then. Unity calls Awake inside AddComponent.
			Host.Fresh.Add(c);
			return c;
		}
		public void SendMessage(string message, object argument = null) {
			// Components that lack the method are skipped silently, while Unity logs an error when
			// no component receives the message.
			foreach (var c in components.ToArray()) Host.Call(c, message, argument);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.repeating.Add((this, methodName, Host.time + time, repeatRate));
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public record struct Vector3(float x, float y, float z) {
		public static float Magnitude(Vector3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
		public static Vector3 operator /(Vector3 v, float d) => new Vector3(v.x / d, v.y / d, v.z / d);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Quaternion { }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	// The screen rectangle is x, y, width, height.
	public class GUITexture : Behaviour {
		public float x, y, width, height;
		public bool HitTest(Vector2 p) => p.x >= x && p.x <= x + width && p.y >= y && p.y <= y + height;
	}

	public class Sprite : Object { }

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame { }

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept in memory only, unlike Unity, which saves them to disk.
		/// </summary>
		internal static readonly Dictionary<string, int> saved = new Dictionary<string, int>();
		public static int GetInt(string key) => saved.TryGetValue(key, out var v) ? v : 0;
		public static void SetInt(string key, int value) => saved[key] = value;
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// Holds what the host set for the current frame only.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static bool mouseUp;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
	}

	public static class Application {
		public static bool isEditor;
		public static readonly List<string> opened = new List<string>();
		public static void OpenURL(string url) => opened.Add(url);
	}

	public class WWW {
		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }
	public class Image : Behaviour { public Sprite sprite; }
	public class Button : Behaviour { public bool interactable; }
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
		public int buildIndex;
	}

	public static class SceneManager {
		public static string[] buildList;
		public static Action<string> builder;
		static int active;

		public static Scene GetActiveScene() => new Scene { name = buildList[active], buildIndex = active };
		public static void LoadScene(int buildIndex) {
			// Here the old scene is dropped and the new one built inside this call, while Unity
			// completes a LoadScene on the next frame.
			Host.Clear();
			active = buildIndex;
			builder(buildList[buildIndex]);
		}
		public static void LoadScene(string name) => LoadScene(Array.IndexOf(buildList, name));
	}
}
