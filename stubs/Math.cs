// Stand-in for the Unity engine's math and Transform, the part the game's scripts call. Positions
// and rotations are world ones: a parent does not carry its children.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator / (Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		static Quaternion Turn (double degrees, float ax, float ay, float az) {
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
		}
		// Turns about z, then x, then y, as the engine does.
		public static Quaternion Euler (float x, float y, float z) => Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);
		public static Quaternion LookRotation (Vector3 f) => Euler(Degrees(-Math.Asin(f.y / f.magnitude)), Degrees(Math.Atan2(f.x, f.z)), 0);
		public Vector3 eulerAngles => new Vector3(Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		static float Degrees (double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	// Only the offset and the scale: the scripts' GUI matrices do not turn.
	public struct Matrix4x4 {
		public Vector3 offset, scale;
		public static Matrix4x4 identity => TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { offset = pos, scale = s };
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString () => $"({x}, {y}, {width}, {height})";
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs(f);
		public static float Floor (float f) => (float)Math.Floor(f);
		public static int FloorToInt (float f) => (int)Math.Floor(f);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>
		/// The maximum is never returned here, while Unity's float Range includes it.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		Transform up;
		List<Transform> children = new List<Transform>();
		public Transform parent {
			get => up;
			// A null parent throws here, where Unity detaches the object to the scene root; an
			// earlier parent also keeps this transform in its child list.
			set { up = value; value.children.Add(this); }
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 InverseTransformPoint (Vector3 p) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w) * (p - position);
		public void LookAt (Vector3 p) { rotation = Quaternion.LookRotation(p - position); }
		public void Rotate (Vector3 e) { rotation = rotation * Quaternion.Euler(e.x, e.y, e.z); }
		internal IEnumerable<Transform> Tree () => new[] { this }.Concat(children.SelectMany(c => c.Tree()));
	}
}
