// Stand-in for the Unity engine's physics and cameras: rigid bodies that move by their velocity,
// spheres that bounce off solid boxes and enter triggers, and the camera projections.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode {
		Force,
		VelocityChange,
	}

	/// <summary>Mass 1, no gravity. Force mode adds F * step at the next step.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		internal Vector3 force;

		public void AddForce (Vector3 f) { AddForce (f, ForceMode.Force); }

		public void AddForce (Vector3 f, ForceMode mode) {
			if (mode == ForceMode.VelocityChange) {
				velocity = velocity + f;
			} else {
				force = force + f;
			}
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics {
		static readonly HashSet<KeyValuePair<SphereCollider, BoxCollider>> contacts = new HashSet<KeyValuePair<SphereCollider, BoxCollider>> ();

		internal static void Step (float dt) {
			var boxes = new List<BoxCollider> ();
			var bodies = new List<Rigidbody> ();
			foreach (var go in EngineHost.objects.ToArray ()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (var c in go.components) {
					if (c is BoxCollider && ((Collider)c).enabled) {
						boxes.Add ((BoxCollider)c);
					} else if (c is Rigidbody) {
						bodies.Add ((Rigidbody)c);
					} else if (c is Rigidbody2D) {
						c.transform.position = c.transform.position + (Vector3)((Rigidbody2D)c).velocity * dt;
					}
				}
			}
			contacts.RemoveWhere (pair => pair.Key.destroyed || pair.Value.destroyed);
			foreach (var body in bodies) {
				body.velocity = body.velocity + body.force * dt;
				body.force = Vector3.zero;
				body.transform.position = body.transform.position + body.velocity * dt;
				var sphere = body.GetComponent<SphereCollider> ();
				if (sphere != null && sphere.enabled) {
					foreach (var box in boxes) {
						Meet (body, sphere, box);
					}
				}
			}
		}

		/// <summary>A solid box bounces the sphere off at once: the velocity component into the box
		/// reverses, the sphere is set back out of it, and its scripts get OnCollisionEnter then
		/// OnCollisionExit. A trigger sends OnTriggerEnter to its scripts when the sphere enters.</summary>
		static void Meet (Rigidbody body, SphereCollider sphere, BoxCollider box) {
			var p = body.transform.position;
			var min = box.transform.position - box.size / 2;
			var max = box.transform.position + box.size / 2;
			var closest = new Vector3 (Mathf.Clamp (p.x, min.x, max.x), Mathf.Clamp (p.y, min.y, max.y), Mathf.Clamp (p.z, min.z, max.z));
			bool touching = Vector3.Distance (p, closest) <= sphere.radius;
			var key = new KeyValuePair<SphereCollider, BoxCollider> (sphere, box);
			if (box.isTrigger) {
				if (!touching) {
					contacts.Remove (key);
				} else if (contacts.Add (key)) {
					EngineHost.Send (box.gameObject, "OnTriggerEnter", sphere);
				}
			} else if (touching) {
				Bounce (body, sphere.radius, p, min, max);
				var collision = new Collision { gameObject = box.gameObject };
				EngineHost.Send (body.gameObject, "OnCollisionEnter", collision);
				EngineHost.Send (body.gameObject, "OnCollisionExit", collision);
			}
		}

		/// <summary>The face met is the one the sphere's centre lies furthest outside of (or, inside
		/// the box, the one it is least deep behind).</summary>
		static void Bounce (Rigidbody body, float radius, Vector3 p, Vector3 min, Vector3 max) {
			float[] pos = { p.x, p.y, p.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			float[] v = { body.velocity.x, body.velocity.y, body.velocity.z };
			int axis = 0;
			float best = float.MinValue;
			for (int i = 0; i < 3; i++) {
				float outside = Math.Max (lo [i] - pos [i], pos [i] - hi [i]);
				if (outside > best) {
					best = outside;
					axis = i;
				}
			}
			bool low = lo [axis] - pos [axis] > pos [axis] - hi [axis];
			if (low ? v [axis] > 0 : v [axis] < 0) {
				v [axis] = -v [axis];
			}
			pos [axis] = low ? lo [axis] - radius - 1E-03f : hi [axis] + radius + 1E-03f;
			body.velocity = new Vector3 (v [0], v [1], v [2]);
			body.transform.position = new Vector3 (pos [0], pos [1], pos [2]);
		}
	}

	/// <summary>Looks along +z from its position: orthographic, or perspective with a vertical
	/// field of view.</summary>
	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		public static Camera main {
			get {
				foreach (var go in EngineHost.objects) {
					var cam = go.GetComponent<Camera> ();
					if (cam != null && cam.enabled && go.tag == "MainCamera" && go.activeInHierarchy) {
						return cam;
					}
				}
				return null;
			}
		}

		/// <summary>World units per half screen height at the given depth.</summary>
		float HalfHeight (float depth) {
			return orthographic ? orthographicSize : depth * (float)Math.Tan (fieldOfView * Math.PI / 360);
		}

		public Vector3 WorldToScreenPoint (Vector3 world) {
			var rel = world - transform.position;
			float scale = Screen.height / 2f / HalfHeight (rel.z);
			return new Vector3 (Screen.width / 2f + rel.x * scale, Screen.height / 2f + rel.y * scale, rel.z);
		}

		/// <summary>z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 screen) {
			float scale = HalfHeight (screen.z) / (Screen.height / 2f);
			var rel = new Vector3 ((screen.x - Screen.width / 2f) * scale, (screen.y - Screen.height / 2f) * scale, screen.z);
			return transform.position + rel;
		}

		public Vector3 ViewportToWorldPoint (Vector3 viewport) {
			return ScreenToWorldPoint (new Vector3 (viewport.x * Screen.width, viewport.y * Screen.height, viewport.z));
		}
	}
}
