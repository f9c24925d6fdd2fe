// Stand-in for the Unity engine's value types and small static services (Vector2/3, Mathf, Color,
// Random, Time, Screen, Touch, Debug, the inspector attributes). Only what src/ and the player call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 one { get { return new Vector2 (1, 1); } }

		public Vector2 normalized {
			get {
				float m = (float)Math.Sqrt (x * x + y * y);
				return m > 1E-05f ? new Vector2 (x / m, y / m) : zero;
			}
		}

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1E-05f ? this / m : zero;
			}
		}

		public void Normalize () { this = normalized; }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1E-05f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		/// <summary>max is excluded, as in the engine; an empty range gives min.</summary>
		public static int Range (int min, int max) { return max <= min ? min : generator.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// The stub fixes the screen at 720 by 1280, whereas Unity reports the size of the current
		/// display or window.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Debug {
		/// <summary>Where Log writes; stdout unless the host points it elsewhere.</summary>
		public static System.IO.TextWriter output = Console.Out;

		public static void Log (object message) { output.WriteLine (message); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}
