// Stand-in for the Unity engine: only the members that src/, example/ and tests/ call.
// The scene is every GameObject made; the console is the screen; time passes only through MonoBehaviour.PassTime.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Inactive objects are returned too, unlike Unity, whose FindObjectOfType skips them.
		/// </summary>
		public static T FindObjectOfType<T> () where T : Object {
			return GameObject.all.SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}
		public static void DontDestroyOnLoad (Object target) {
		}
		public static implicit operator bool (Object o) {
			return o != null;
		}
	}

	public class GameObject : Object {
		public static readonly List<GameObject> all = new List<GameObject> ();
		public readonly List<Component> components = new List<Component> ();
		public string name;
		public bool activeSelf = true;

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
		}
		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}
		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			// Awake runs even when the object is inactive, unlike Unity, which waits until the
			// object is first activated.
			component.Send ("Awake");
			if (activeSelf) {
				component.Send ("OnEnable");
			}
			return component;
		}
		public void SetActive (bool value) {
			if (value == activeSelf) {
				return;
			}
			activeSelf = value;
			Debug.Log (name + (value ? " shown" : " hidden"));
			SendMessage (value ? "OnEnable" : "OnDisable");
		}
		/// <summary>
		/// A component without the method is silently skipped, unlike Unity, which logs an error
		/// when no component has the method.
		/// </summary>
		public void SendMessage (string methodName) {
			foreach (Component component in components.ToArray ()) {
				component.Send (methodName);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal void Send (string message) {
			GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke (this, null);
		}
	}

	public class MonoBehaviour : Component {
		static float time;
		static readonly List<(float at, IEnumerator routine)> waiting = new List<(float, IEnumerator)> ();

		/// <summary>
		/// Runs the routine at once up to a WaitForSeconds; any other yielded value goes on at once.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Resume (routine);
		}
		static void Resume (IEnumerator routine) {
			while (routine.MoveNext ()) {
				if (routine.Current is WaitForSeconds wait) {
					waiting.Add ((time + wait.seconds, routine));
					return;
				}
			}
		}

		/// <summary>
		/// The host's clock: lets that much time pass, resuming each waiting routine in turn when its time comes.
		/// </summary>
		public static void PassTime (float seconds) {
			float end = time + seconds;
			while (waiting.Any (w => w.at <= end)) {
				var next = waiting.OrderBy (w => w.at).First ();
				waiting.Remove (next);
				time = next.at;
				Resume (next.routine);
			}
			time = end;
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class BoxCollider : Component {
		public bool enabled = true;
	}

	public class Texture2D {
		public byte[] image;
	}

	public class WWW {
		static readonly HttpClient client = new HttpClient ();
		public byte[] bytes;
		public string text;
		public string error;

		/// <summary>
		/// Fetches the URL (http, honouring http_proxy, or file) before the constructor returns.
		/// </summary>
		public WWW (string url) {
			try {
				System.Uri uri = new System.Uri (url);
				bytes = uri.IsFile ? System.IO.File.ReadAllBytes (uri.LocalPath) : client.GetByteArrayAsync (uri).Result;
				text = System.Text.Encoding.UTF8.GetString (bytes);
			} catch (System.Exception e) {
				error = (e.InnerException ?? e).Message;
			}
		}
		public Texture2D texture {
			get { return error == null ? new Texture2D { image = bytes } : null; }
		}
	}

	/// <summary>
	/// Values are held only in memory, unlike Unity's PlayerPrefs, which persist between runs.
	/// </summary>
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, object> all = new SortedDictionary<string, object> ();

		public static bool HasKey (string key) {
			return all.ContainsKey (key);
		}
		public static int GetInt (string key, int defaultValue = 0) {
			return all.GetValueOrDefault (key) is int value ? value : defaultValue;
		}
		public static void SetInt (string key, int value) {
			all [key] = value;
		}
		public static string GetString (string key, string defaultValue = "") {
			return all.GetValueOrDefault (key) as string ?? defaultValue;
		}
		public static void SetString (string key, string value) {
			all [key] = value;
		}
		public static void DeleteAll () {
			all.Clear ();
		}
	}

	public static class Debug {
		public static void Log (object message) {
			System.Console.WriteLine (message);
		}
	}

	public static class Application {
		public static string identifier;
		public static string productName;

		/// <summary>
		/// Only logs, unlike Unity, which closes the running player.
		/// </summary>
		public static void Quit () {
			Debug.Log ("Application quit");
		}
		public static void OpenURL (string url) {
			Debug.Log ("Opened " + url);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		string shown;

		public string text {
			get { return shown; }
			set {
				shown = value;
				Debug.Log (gameObject.name + ": " + value);
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Scene active;

		public static Scene GetActiveScene () {
			return active;
		}
		/// <summary>
		/// Only records the name, so every GameObject survives, unlike Unity, which destroys the
		/// old scene's objects.
		/// </summary>
		public static void LoadScene (string sceneName) {
			active.name = sceneName;
			Debug.Log ("Scene " + sceneName);
		}
	}
}
