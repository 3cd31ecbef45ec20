// Stand-in for the Unity engine: vector, rotation and colour maths that src/ calls.
namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public Vector3 normalized {
		get {
			float length = MathF.Sqrt(x * x + y * y + z * z);
			return length > 1e-5f ? this * (1 / length) : zero;
		}
	}
	public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
		t = Mathf.Clamp(t, 0, 1);
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}
	public override string ToString() => string.Create(System.Globalization.CultureInfo.InvariantCulture, $"({x:0.###}, {y:0.###}, {z:0.###})");
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		// v + w t + q x t, where t = 2 (q x v)
		float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
		return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
	}

	// Degrees, turned about z, then x, then y.
	public static Quaternion Euler(Vector3 euler) => Axis(0, 1, 0, euler.y) * Axis(1, 0, 0, euler.x) * Axis(0, 0, 1, euler.z);

	static Quaternion Axis(float ax, float ay, float az, float degrees) {
		float half = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(half);
		return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
	}

	// The inverse of Euler, each angle in [0, 360).
	internal Vector3 eulerAngles {
		get {
			float ex = MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
			float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
			float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}
	}

	/// <summary>
	/// Rounding to four decimals before the remainder is this stub's own: Unity's eulerAngles does
	/// not round, so a value shown here as 270 may be 269.9999 there.
	/// </summary>
	static float Degrees(float radians) {
		float d = MathF.Round(radians * Mathf.Rad2Deg, 4) % 360;
		return d < 0 ? d + 360 : d;
	}

	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp(t, 0, 1);
		float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
		float wa = 1 - t, wb = t;
		if (dot < 0.9995f) {
			float angle = MathF.Acos(dot), sin = MathF.Sin(angle);
			wa = MathF.Sin((1 - t) * angle) / sin;
			wb = MathF.Sin(t * angle) / sin;
		}
		var q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
	}
}

public static class Mathf {
	public const float Rad2Deg = 180 / MathF.PI;
	public const float Deg2Rad = MathF.PI / 180;
	public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public override string ToString() => string.Create(System.Globalization.CultureInfo.InvariantCulture, $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	/// <summary>
	/// Prints bare numbers as "(x, y, width, height)", unlike Unity, whose Rect text labels each
	/// field, as in "(x:0.00, y:0.00, width:10.00, height:10.00)".
	/// </summary>
	public override string ToString() => string.Create(System.Globalization.CultureInfo.InvariantCulture, $"({x}, {y}, {width}, {height})");
}
