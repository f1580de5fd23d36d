// Plain stand-in of Unity's API: vectors, colours, rects, Mathf, Random, gradients and curves.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>
		/// Read-only here; Unity's indexer also sets x or y.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : throw new IndexOutOfRangeException(); } }
		public void Set(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static float Distance(Vector2 a, Vector2 b) { float dx = a.x - b.x, dy = a.y - b.y; return (float)Math.Sqrt(dx * dx + dy * dy); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { float dx = a.x - b.x, dy = a.y - b.y; return dx * dx + dy * dy < 1e-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion Euler(Vector3 e)
		{
			Quaternion Axis(float d, int i) { float h = d * (float)Math.PI / 360, s = (float)Math.Sin(h); return new Quaternion(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0, (float)Math.Cos(h)); }
			return Axis(e.y, 1) * Axis(e.x, 0) * Axis(e.z, 2);
		}
		// The angles Euler takes back, each in 0..360.
		public Vector3 eulerAngles
		{
			get
			{
				float Deg(double r) { return (float)((r * 180 / Math.PI + 360) % 360); }
				return new Vector3(Deg(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))), Deg(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
					Deg(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
			}
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } set { x = value.x - width / 2; y = value.y - height / 2; } }
		public bool Overlaps(Rect o) { return o.x + o.width > x && o.x < x + width && o.y + o.height > y && o.y < y + height; }
	}

	public struct Bounds
	{
		/// <summary>
		/// Read-only here; Unity lets center and size be set.
		/// </summary>
		public Vector3 center { get; }
		public Vector3 size { get; }
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * (rng.Next(16777217) / 16777216f); }
	}

	public struct GradientColorKey
	{
		public Color color; public float time;
	}

	public struct GradientAlphaKey
	{
		public float alpha, time;
	}

	public class Gradient
	{
		GradientColorKey[] colors = { new GradientColorKey { color = Color.white } };
		GradientAlphaKey[] alphas = { new GradientAlphaKey { alpha = 1 } };
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { colors = (GradientColorKey[])colorKeys.Clone(); alphas = (GradientAlphaKey[])alphaKeys.Clone(); }
		public Color Evaluate(float time)
		{
			float C(Func<GradientColorKey, float> f) { return Keys.Blend(colors.Length, i => colors[i].time, i => f(colors[i]), time); }
			return new Color(C(k => k.color.r), C(k => k.color.g), C(k => k.color.b), Keys.Blend(alphas.Length, i => alphas[i].time, i => alphas[i].alpha, time));
		}
	}

	public class AnimationCurve
	{
		float[] times, values;
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { times = new[] { timeStart, timeEnd }, values = new[] { valueStart, valueEnd } };
		}
		public float Evaluate(float time) { return times == null ? 0 : Keys.Blend(times.Length, i => times[i], i => values[i], time); }
	}

	static class Keys
	{
		// linear interpolation between sorted keys, clamped to the first and last
		internal static float Blend(int n, Func<int, float> time, Func<int, float> value, float t)
		{
			if (n == 0) return 0;
			if (t <= time(0)) return value(0);
			for (int i = 1; i < n; i++)
				if (t <= time(i)) return value(i - 1) + (value(i) - value(i - 1)) * (t - time(i - 1)) / (time(i) - time(i - 1));
			return value(n - 1);
		}
	}
}
