// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, coroutines. The life cycle itself is run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>A destroyed object compares equal to null, as in the engine.</summary>
		public static bool operator == (Object a, Object b) {
			bool aNull = ReferenceEquals (a, null) || a.destroyed;
			bool bNull = ReferenceEquals (b, null) || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object o) { return this == o as Object; }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj) { EngineHost.Destroy (obj); }

		/// <summary>Builds a new live copy of a prefab that the host registered.</summary>
		public static Object Instantiate (Object original) {
			var prefab = original as GameObject;
			if (prefab == null || prefab.builder == null) {
				// Only a registered prefab can be copied in this stub, unlike Unity, which also
				// clones scene objects and components.
				throw new NotSupportedException ("Instantiate takes a registered prefab");
			}
			GameObject copy = null;
			EngineHost.Build (() => copy = prefab.builder ());
			return copy;
		}

		/// <summary>The first component of the type on an active object.</summary>
		public static Object FindObjectOfType (Type type) {
			foreach (var go in EngineHost.objects) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (var c in go.components) {
					if (type.IsInstanceOfType (c)) {
						return c;
					}
				}
			}
			return null;
		}

		public static void DontDestroyOnLoad (Object obj) {
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			go.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal readonly Func<GameObject> builder;
		internal bool keepOnLoad;
		bool _activeSelf = true;

		public string tag = "Untagged";

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			components.Add (new Transform { gameObject = this });
			EngineHost.objects.Add (this);
		}

		/// <summary>A prefab: not in the scene; Instantiate runs its builder.</summary>
		internal GameObject (string name, Func<GameObject> builder) {
			this.name = name;
			this.builder = builder;
			components.Add (new Transform { gameObject = this });
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy {
			get {
				var p = transform.parent;
				return _activeSelf && !destroyed && builder == null && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Deactivating an object sends no OnDisable in this stub, unlike Unity, which calls
		/// OnDisable on each enabled script that stops being active.
		/// </summary>
		public void SetActive (bool value) {
			if (_activeSelf == value) {
				return;
			}
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (!was && activeInHierarchy) {
				EngineHost.Activated (this);
			}
		}

		public T AddComponent<T> () where T : Component {
			var c = Activator.CreateInstance<T> ();
			c.gameObject = this;
			components.Add (c);
			EngineHost.Added (c);
			return c;
		}

		public T GetComponent<T> () {
			foreach (var c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default (T);
		}

		/// <summary>Self first, then depth first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			var found = new List<T> ();
			Collect (found, includeInactive);
			return found.ToArray ();
		}

		void Collect<T> (List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) {
				return;
			}
			foreach (var c in components) {
				if (c is T) {
					found.Add ((T)(object)c);
				}
			}
			foreach (var child in transform.children) {
				child.gameObject.Collect (found, includeInactive);
			}
		}

		public static GameObject Find (string name) {
			// Only an exact name match counts in this stub, while Unity also follows a path of
			// names separated by slashes.
			return EngineHost.objects.Find (go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return EngineHost.objects.Find (go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindWithTag (tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return EngineHost.objects.FindAll (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			return gameObject.GetComponentsInChildren<T> (includeInactive);
		}
	}

	public class Behaviour : Component {
		bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			// Turning a script off calls no OnDisable in this stub, unlike Unity, which calls it.
			set {
				bool was = _enabled;
				_enabled = value;
				if (!was && value) {
					EngineHost.Enabled (this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awakened;
		internal bool started;

		/// <summary>Runs to the first yield at once; the rest runs with the frames.</summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			if (c.Step ()) {
				EngineHost.coroutines.Add (c);
			}
			return c;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;

		/// <summary>Moves to the next yield; false once the routine has ended.</summary>
		internal bool Step () {
			return routine.MoveNext ();
		}

		/// <summary>A frame has passed since the last yield: may the routine go on?</summary>
		internal bool Ready () {
			var wait = routine.Current as WaitForSeconds;
			if (wait != null) {
				return Time.time >= wait.until;
			}
			var www = routine.Current as WWW;
			return www == null || www.isDone;
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float until;

		public WaitForSeconds (float seconds) {
			until = Time.time + seconds;
		}
	}

	public class Transform : Component {
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			// The parent's rotation and scale are ignored in this stub, unlike Unity, which
			// applies them to world positions.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent {
			get { return _parent; }
			set {
				var world = position;
				if (_parent != null) {
					_parent.children.Remove (this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = world;
			}
		}

		/// <summary>A direct child by name, inactive ones too.</summary>
		public Transform FindChild (string name) {
			// Only a direct child's exact name matches in this stub, while Unity's lookup also
			// follows a path separated by slashes.
			return children.Find (t => t.name == name);
		}
	}
}
