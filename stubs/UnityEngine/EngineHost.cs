// Stand-in for the Unity engine's player loop: life-cycle calls, frames, coroutines, deferred
// destroys, scene loading and prefabs, as the host program (the player) drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class EngineHost {
		public const int FrameRate = 60;
		public const float FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly List<Object> toDestroy = new List<Object> ();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static int building;
		static int sceneToLoad = -1;
		static long frames;
		static long fixedSteps;

		/// <summary>Exceptions that scripts threw; the engine logs them and goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception> ();

		/// <summary>Every live object, in the order they were made.</summary>
		public static IList<GameObject> Objects { get { return objects; } }

		/// <summary>Forgets every object, scene, prefab and timer; saved data is read from the folder.</summary>
		public static void Reset (string persistentDataPath) {
			foreach (var go in objects.ToArray ()) {
				if (go.transform.parent == null) {
					DestroyNow (go);
				}
			}
			objects.Clear ();
			behaviours.Clear ();
			coroutines.Clear ();
			toDestroy.Clear ();
			scenes.Clear ();
			prefabs.Clear ();
			errors.Clear ();
			sceneToLoad = -1;
			frames = fixedSteps = 0;
			Time.time = 0;
			Input.touches = new Touch [0];
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load ();
		}

		public static void RegisterScene (int index, Action build) { scenes [index] = build; }

		public static void RegisterPrefab (string path, Func<GameObject> build) {
			prefabs [path] = new GameObject (path.Substring (path.LastIndexOf ('/') + 1), build);
		}

		internal static GameObject Prefab (string path) {
			GameObject prefab;
			prefabs.TryGetValue (path, out prefab);
			return prefab;
		}

		/// <summary>Runs a builder; what it makes is awakened once the whole of it is built.</summary>
		public static void Build (Action build) {
			building++;
			try {
				build ();
			} finally {
				building--;
			}
			if (building == 0) {
				foreach (var go in objects.ToArray ()) {
					if (go.activeInHierarchy) {
						Awaken (go, false);
					}
				}
			}
		}

		/// <summary>Destroys every root object not kept by DontDestroyOnLoad and builds the scene.</summary>
		public static void LoadScene (int index) {
			foreach (var go in objects.ToArray ()) {
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) {
					DestroyNow (go);
				}
			}
			Build (scenes [index]);
		}

		internal static void RequestLoad (int index) { sceneToLoad = index; }

		internal static void Added (Component c) {
			var b = c as MonoBehaviour;
			if (b == null) {
				return;
			}
			behaviours.Add (b);
			if (building == 0 && c.gameObject.activeInHierarchy) {
				Awaken (b);
			}
		}

		internal static void Activated (GameObject go) {
			if (building > 0) {
				return;
			}
			Awaken (go, true);
			foreach (var child in go.transform.children.ToArray ()) {
				if (child.gameObject.activeInHierarchy) {
					Activated (child.gameObject);
				}
			}
		}

		internal static void Enabled (Behaviour b) {
			var mb = b as MonoBehaviour;
			if (mb != null && mb.awakened && mb.gameObject.activeInHierarchy) {
				Call (mb, "OnEnable");
			}
		}

		/// <summary>Awake, then OnEnable; an activation also enables the scripts already awake.</summary>
		static void Awaken (GameObject go, bool activation) {
			foreach (var c in go.components.ToArray ()) {
				var b = c as MonoBehaviour;
				if (b != null && !b.awakened) {
					Awaken (b);
				} else if (b != null && activation && b.enabled) {
					Call (b, "OnEnable");
				}
			}
		}

		static void Awaken (MonoBehaviour b) {
			b.awakened = true;
			Call (b, "Awake");
			if (b.enabled && !b.destroyed) {
				Call (b, "OnEnable");
			}
		}

		static bool Live (MonoBehaviour b) {
			return !b.destroyed && b.awakened && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>One frame: Start, the physics steps that are due, Update, coroutines, then the
		/// destroys and the scene load asked for during the frame.</summary>
		public static void Frame () {
			frames++;
			Time.time = (float)((double)frames / FrameRate);
			foreach (var b in behaviours.ToArray ()) {
				if (Live (b) && !b.started) {
					b.started = true;
					var routine = Call (b, "Start") as IEnumerator;
					if (routine != null) {
						b.StartCoroutine (routine);
					}
				}
			}
			while ((fixedSteps + 1) * (double)FixedStep <= (double)frames / FrameRate + 1E-9) {
				fixedSteps++;
				ForEachStarted ("FixedUpdate");
				Physics.Step (FixedStep);
			}
			ForEachStarted ("Update");
			foreach (var c in coroutines.ToArray ()) {
				if (c.owner.destroyed) {
					coroutines.Remove (c);
				} else if (c.Ready ()) {
					if (!Run (() => c.Step ())) {
						coroutines.Remove (c);
					}
				}
			}
			EndOfFrame ();
		}

		static void ForEachStarted (string method) {
			foreach (var b in behaviours.ToArray ()) {
				if (Live (b) && b.started) {
					Call (b, method);
				}
			}
		}

		static void EndOfFrame () {
			var pending = toDestroy.ToArray ();
			toDestroy.Clear ();
			foreach (var obj in pending) {
				DestroyNow (obj);
			}
			if (sceneToLoad >= 0) {
				int index = sceneToLoad;
				sceneToLoad = -1;
				LoadScene (index);
			}
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause (bool paused) {
			foreach (var b in behaviours.ToArray ()) {
				if (b.awakened && !b.destroyed) {
					Call (b, "OnApplicationPause", paused);
				}
			}
		}

		/// <summary>Calls a message on every script of an object, as the engine does.</summary>
		internal static void Send (GameObject go, string method, object arg) {
			foreach (var c in go.components.ToArray ()) {
				var b = c as MonoBehaviour;
				if (b != null && b.awakened && !b.destroyed) {
					Call (b, method, arg);
				}
			}
		}

		internal static void Destroy (Object obj) {
			if (obj != null && !toDestroy.Contains (obj)) {
				toDestroy.Add (obj);
			}
		}

		static void DestroyNow (Object obj) {
			if (obj.destroyed) {
				return;
			}
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				c.gameObject.components.Remove (c);
				Dispose (c);
				return;
			}
			foreach (var child in go.transform.children.ToArray ()) {
				DestroyNow (child.gameObject);
			}
			foreach (var c in go.components) {
				Dispose (c);
			}
			go.destroyed = true;
			objects.Remove (go);
			var parent = go.transform.parent;
			if (parent != null) {
				parent.children.Remove (go.transform);
			}
		}

		static void Dispose (Component c) {
			var b = c as MonoBehaviour;
			if (b != null && b.awakened) {
				Call (b, "OnDestroy");
			}
			c.destroyed = true;
			behaviours.Remove (b);
		}

		/// <summary>Runs script code; an exception is logged and the frame goes on.</summary>
		public static T Run<T> (Func<T> code) {
			try {
				return code ();
			} catch (Exception e) {
				var inner = e is TargetInvocationException ? e.InnerException : e;
				errors.Add (inner);
				Debug.Log (inner.GetType ().Name + ": " + inner.Message + "\n" + inner.StackTrace);
				return default (T);
			}
		}

		/// <summary>Private, protected and inherited methods are found by name.</summary>
		static object Call (MonoBehaviour b, string name, params object[] args) {
			var key = b.GetType ().FullName + "." + name + "/" + args.Length;
			MethodInfo method;
			if (!methods.TryGetValue (key, out method)) {
				for (var t = b.GetType (); method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (var m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters ().Length == args.Length) {
							method = m;
						}
					}
				}
				methods [key] = method;
			}
			return method == null ? null : Run (() => method.Invoke (b, args));
		}
	}
}
