// A plain stand-in of the Unity engine's value types and maths, written from what the project's
// scripts call; it is not the engine.
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	/// <summary>Holds the Euler angles it stands for.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float MoveTowards(float current, float target, float maxDelta) {
			if (System.Math.Abs(target - current) <= maxDelta)
				return target;
			return current + System.Math.Sign(target - current) * maxDelta;
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * System.Math.Clamp(t, 0f, 1f);
		}

		/// <summary>Goes from 0 up to length and back down as t grows.</summary>
		public static float PingPong(float t, float length) {
			float r = t % (2 * length);
			return r <= length ? r : 2 * length - r;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>A number from min to max, both included.</summary>
		public static float Range(float min, float max) {
			return min + (max - min) * random.Next(int.MaxValue) / (float)(int.MaxValue - 1);
		}
	}
}
