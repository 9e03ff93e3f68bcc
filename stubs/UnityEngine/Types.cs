/*
 * A plain stand-in for the Unity engine, not Unity itself: vectors, rotations, colours, maths,
 * random numbers, inspector attributes and gizmos (which draw nothing).
 */
namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public static readonly Vector2 zero = new Vector2(0, 0), right = new Vector2(1, 0);

		public Vector2 ( float x, float y ) {
			this.x = x;
			this.y = y;
		}

		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 operator + ( Vector2 a, Vector2 b ) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - ( Vector2 a, Vector2 b ) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * ( Vector2 a, float f ) { return new Vector2(a.x * f, a.y * f); }
		public static implicit operator Vector2 ( Vector3 v ) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3 ( Vector2 v ) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 ( float x, float y, float z ) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + ( Vector3 a, Vector3 b ) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - ( Vector3 a, Vector3 b ) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * ( Vector3 a, float f ) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	// Only rotations about z occur in 2D.
	public struct Quaternion {
		public float x, y, z, w;

		/// <summary>
		/// Euler ignores x and y in this stub and builds only the rotation about z, unlike Unity,
		/// which combines rotations about all three axes.
		/// </summary>
		public static Quaternion Euler ( float x, float y, float z ) {
			float r = z * Mathf.Deg2Rad / 2;
			return new Quaternion { z = Mathf.Sin(r), w = Mathf.Cos(r) };
		}

		internal float Angle { get { return 2 * Mathf.Atan2(z, w) * Mathf.Rad2Deg; } }
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color yellow = new Color(1, 0.92f, 0.016f, 1);

		public Color ( float r, float g, float b, float a ) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float) System.Math.PI / 180, Rad2Deg = 180 / (float) System.Math.PI;

		public static float Abs ( float f ) { return System.Math.Abs(f); }
		public static float Sin ( float f ) { return (float) System.Math.Sin(f); }
		public static float Cos ( float f ) { return (float) System.Math.Cos(f); }
		public static float Atan2 ( float y, float x ) { return (float) System.Math.Atan2(y, x); }
		public static int FloorToInt ( float f ) { return (int) System.Math.Floor(f); }
		public static float Clamp ( float v, float min, float max ) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 ( float v ) { return Clamp(v, 0, 1); }

		public static float LerpAngle ( float a, float b, float t ) {
			float delta = ( ( b - a ) % 360 + 360 ) % 360;
			if( delta > 180 ) delta -= 360;
			return a + delta * Clamp01(t);
		}

		// A critically damped spring that reaches the target in about smoothTime, at most maxSpeed fast.
		public static float SmoothDamp ( float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed ) {
			float dt = Time.deltaTime;
			smoothTime = System.Math.Max(0.0001f, smoothTime);
			float omega = 2 / smoothTime, x = omega * dt;
			float exp = 1 / ( 1 + x + 0.48f * x * x + 0.235f * x * x * x );
			float maxChange = maxSpeed * smoothTime;
			float change = Clamp(current - target, -maxChange, maxChange);
			float goal = target;
			target = current - change;
			float temp = ( currentVelocity + omega * change ) * dt;
			currentVelocity = ( currentVelocity - omega * temp ) * exp;
			float output = target + ( change + temp ) * exp;
			if( goal - current > 0 == output > goal ) {
				output = goal;
				currentVelocity = 0;
			}
			return output;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		public static float value { get { return (float) rng.NextDouble(); } }

		public static float Range ( float min, float max ) {
			return min + ( max - min ) * value;
		}

		// The maximum is excluded, as in Unity.
		public static int Range ( int min, int max ) {
			return max > min ? rng.Next(min, max) : min;
		}
	}

	public static class Gizmos {
		public static Color color;

		public static void DrawSphere ( Vector3 center, float radius ) {
		}
	}

	public class TooltipAttribute : System.Attribute {
		/// <summary>
		/// The tooltip text is dropped in this stub, while Unity keeps it in the attribute's
		/// tooltip field.
		/// </summary>
		public TooltipAttribute ( string tooltip ) {
		}
	}

	public class HideInInspector : System.Attribute {
	}
}
