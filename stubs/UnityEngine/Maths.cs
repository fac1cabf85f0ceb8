// Stand-in for the Unity engine: Vector3, Quaternion and Mathf, handing the maths on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x; this.y = y; this.z = z;
        }
        public static Vector3 zero => new Vector3(0, 0, 0);

        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        // equal when the two differ by less than 1e-5, as in Unity
        public static bool operator ==(Vector3 a, Vector3 b) => N.Vector3.DistanceSquared(a, b) < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        /// <summary>
        /// Equals uses the tolerant == here, unlike Unity, whose Vector3.Equals compares x, y and z
        /// exactly.
        /// </summary>
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => ((N.Vector3)this).GetHashCode();
    }

    public struct Quaternion {
        public float x, y, z, w;

        public static Quaternion identity => N.Quaternion.Identity;

        public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };

        // degrees; turns about z, then x, then y
        public static Quaternion Euler(float x, float y, float z) {
            return N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a, b, System.Math.Clamp(t, 0, 1));
        public static Quaternion Inverse(Quaternion q) => N.Quaternion.Inverse(q);
        public static Quaternion operator *(Quaternion a, Quaternion b) => (N.Quaternion)a * (N.Quaternion)b;
        public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);
        public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a, b) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        /// <summary>
        /// Equals uses the dot-product test of == here, unlike Unity, whose Quaternion.Equals
        /// compares the four components exactly.
        /// </summary>
        public override bool Equals(object other) => other is Quaternion q && this == q;
        public override int GetHashCode() => ((N.Quaternion)this).GetHashCode();

        // the angles that Euler takes back to this rotation, each in [0, 360)
        public Vector3 eulerAngles {
            get {
                Vector3 forward = this * new Vector3(0, 0, 1), right = this * new Vector3(1, 0, 0), up = this * new Vector3(0, 1, 0);
                float flat = new N.Vector2(forward.x, forward.z).Length();
                float ax = System.MathF.Atan2(-forward.y, flat);
                // looking straight up or down, y and z turn about the same axis: z is taken as 0
                float ay = flat < 1e-4f ? System.MathF.Atan2(-right.z, right.x) : System.MathF.Atan2(forward.x, forward.z);
                float az = flat < 1e-4f ? 0 : System.MathF.Atan2(right.y, up.y);
                return new Vector3(degrees(ax), degrees(ay), degrees(az));
            }
        }
        static float degrees(float radians) {
            float d = (radians * Mathf.Rad2Deg % 360 + 360) % 360;
            return d >= 360 ? 0 : d;
        }
    }

    public static class Mathf {
        public const float Deg2Rad = System.MathF.PI / 180;
        public const float Rad2Deg = 180 / System.MathF.PI;

        public static int FloorToInt(float f) => (int)System.MathF.Floor(f);
    }
}
