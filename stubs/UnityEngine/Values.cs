// Stand-in of the engine (no registry serves it): the value types, with just what the scripts call.
namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public static Vector2 zero { get { return new Vector2(); } }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 back { get { return new Vector3(0, 0, -1); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator - (Vector3 a) { return a * -1; }
	public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	/// <summary>
	/// A zero n gives NaN components here; Unity returns the zero vector when n is near zero.
	/// </summary>
	public static Vector3 Project (Vector3 v, Vector3 n) { return n * (Dot(v, n) / Dot(n, n)); }
	public static Vector3 Reflect (Vector3 v, Vector3 n) { return v - n * (2 * Dot(v, n)); }
}

// The scripts only turn things about z, so this stand-in holds just that angle, in degrees.
public struct Quaternion {
	public float angle;
	public static Quaternion identity { get { return new Quaternion(); } }
	public static Quaternion Euler (float x, float y, float z) { Quaternion q; q.angle = z; return q; }
	public static Quaternion operator * (Quaternion a, Quaternion b) { return Euler(0, 0, a.angle + b.angle); }
	public static Vector3 operator * (Quaternion q, Vector3 v) {
		float c = Mathf.Cos(q.angle * Mathf.PI / 180), s = Mathf.Sin(q.angle * Mathf.PI / 180);
		return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
	}
}

public struct Color {
	public float r, g, b, a;
	public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white { get { return new Color(1, 1, 1, 1); } }
	public static Color red { get { return new Color(1, 0, 0, 1); } }
	public static Color green { get { return new Color(0, 1, 0, 1); } }
	public static Color Lerp (Color f, Color t, float v) {
		v = Mathf.Clamp(v, 0, 1);
		return new Color(f.r + (t.r - f.r) * v, f.g + (t.g - f.g) * v, f.b + (t.b - f.b) * v, f.a + (t.a - f.a) * v);
	}
}

public struct Rect {
	public float x, y, width, height;
	public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Bounds {
	public Vector3 min, max;
	public Bounds (Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }
	public Vector3 center { get { return (min + max) * 0.5f; } }
	// The game is flat, so depth is left out.
	public bool Intersects (Bounds b) {
		return min.x <= b.max.x && b.min.x <= max.x && min.y <= b.max.y && b.min.y <= max.y;
	}
}

public static class Mathf {
	public const float PI = 3.14159274f;
	public const float Rad2Deg = 57.29578f;
	public static float Sin (float f) { return System.MathF.Sin(f); }
	public static float Cos (float f) { return System.MathF.Cos(f); }
	public static float Atan2 (float y, float x) { return System.MathF.Atan2(y, x); }
	public static float Max (float a, float b) { return a > b ? a : b; }
	public static int Min (int a, int b) { return a < b ? a : b; }
	public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
}

public static class Random {
	static System.Random random = new System.Random();
	/// <summary>
	/// NextDouble never returns 1, so value lies in [0, 1) and the float Range never reaches max.
	/// Unity's Random.value and float Range both include their upper end.
	/// </summary>
	public static float value { get { return (float)random.NextDouble(); } }
	public static float Range (float min, float max) { return min + (max - min) * value; }
	public static int Range (int min, int max) { return random.Next(min, max); }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

// The scripts only give impulses.
public enum ForceMode { Impulse }

public class RequireComponent : System.Attribute {
	public System.Type[] types;
	public RequireComponent (params System.Type[] types) { this.types = types; }
}

public class ExecuteInEditMode : System.Attribute {}
}
