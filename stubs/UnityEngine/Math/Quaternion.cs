// Engine stand-in: UnityEngine.Quaternion, a rotation. Euler angles are in degrees and apply as in
// Unity: about z, then x, then y; eulerAngles reads them back in [0, 360). LookRotation turns the
// forward axis (z) onto the given direction keeping y toward the given up. == is true when two
// rotations are (nearly) the same.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public const float kEpsilon = 0.000001f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float length = (float)Math.Sqrt(Dot(q, q));
            return length < Mathf.Epsilon ? identity : new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        // The opposite turn (of a unit quaternion).
        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        // The turn about y times the turn about x times the turn about z, written out.
        public static Quaternion Euler(float x, float y, float z)
        {
            double toHalfRadians = Math.PI / 360.0;
            double sx = Math.Sin(x * toHalfRadians), cx = Math.Cos(x * toHalfRadians);
            double sy = Math.Sin(y * toHalfRadians), cy = Math.Cos(y * toHalfRadians);
            double sz = Math.Sin(z * toHalfRadians), cz = Math.Cos(z * toHalfRadians);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        // Read from the rotation matrix M = Ry * Rx * Rz: M12 = -sin x, M02 / M22 = tan y,
        // M10 / M11 = tan z; when x is +-90 degrees, z is taken as 0 and y comes from M00 and M01.
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2.0 * ((double)y * z - (double)w * x);
                double ex, ey, ez;
                if (Math.Abs(m12) < 0.999999)
                {
                    ex = Math.Asin(-m12);
                    ey = Math.Atan2(2.0 * ((double)x * z + (double)w * y), 1.0 - 2.0 * ((double)x * x + (double)y * y));
                    ez = Math.Atan2(2.0 * ((double)x * y + (double)w * z), 1.0 - 2.0 * ((double)x * x + (double)z * z));
                }
                else
                {
                    double m00 = 1.0 - 2.0 * ((double)y * y + (double)z * z);
                    double m01 = 2.0 * ((double)x * y - (double)w * z);
                    ex = m12 < 0.0 ? Math.PI / 2.0 : -Math.PI / 2.0;
                    ey = Math.Atan2(m12 < 0.0 ? m01 : -m01, m00);
                    ez = 0.0;
                }
                return new Vector3(Degrees360(ex), Degrees360(ey), Degrees360(ez));
            }
            set
            {
                this = Euler(value);
            }
        }

        static float Degrees360(double radians)
        {
            double degrees = radians * 180.0 / Math.PI;
            degrees -= Math.Floor(degrees / 360.0) * 360.0;
            float result = (float)degrees;
            return result >= 360f ? 0f : result;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            if (forward.magnitude < Vector3.kEpsilon)
            {
                return identity;
            }
            Vector3 zAxis = forward.normalized;
            Vector3 xAxis = Vector3.Cross(upwards, zAxis);
            if (xAxis.magnitude < Vector3.kEpsilon)
            {
                // looking straight along up: any turn of z onto forward will do
                return FromToRotation(Vector3.forward, zAxis);
            }
            xAxis = xAxis.normalized;
            return FromBasis(xAxis, Vector3.Cross(zAxis, xAxis), zAxis);
        }

        // The rotation that takes the unit axes onto the given orthonormal ones (a matrix whose
        // columns they are), from whichever of w, x, y, z is largest.
        static Quaternion FromBasis(Vector3 right, Vector3 up, Vector3 forward)
        {
            float trace = right.x + up.y + forward.z;
            float qx, qy, qz, qw;
            if (trace > 0f)
            {
                float s = 0.5f / (float)Math.Sqrt(trace + 1f);
                qw = 0.25f / s;
                qx = (up.z - forward.y) * s;
                qy = (forward.x - right.z) * s;
                qz = (right.y - up.x) * s;
            }
            else if (right.x >= up.y && right.x >= forward.z)
            {
                float s = 0.5f / (float)Math.Sqrt(1f + right.x - up.y - forward.z);
                qx = 0.25f / s;
                qy = (up.x + right.y) * s;
                qz = (forward.x + right.z) * s;
                qw = (up.z - forward.y) * s;
            }
            else if (up.y >= forward.z)
            {
                float s = 0.5f / (float)Math.Sqrt(1f + up.y - right.x - forward.z);
                qx = (up.x + right.y) * s;
                qy = 0.25f / s;
                qz = (forward.y + up.z) * s;
                qw = (forward.x - right.z) * s;
            }
            else
            {
                float s = 0.5f / (float)Math.Sqrt(1f + forward.z - right.x - up.y);
                qx = (forward.x + right.z) * s;
                qy = (forward.y + up.z) * s;
                qz = 0.25f / s;
                qw = (right.y - up.x) * s;
            }
            return Normalize(new Quaternion(qx, qy, qz, qw));
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            if (fromDirection.magnitude < Vector3.kEpsilon || toDirection.magnitude < Vector3.kEpsilon)
            {
                return identity;
            }
            Vector3 from = fromDirection.normalized;
            Vector3 to = toDirection.normalized;
            float cos = Vector3.Dot(from, to);
            if (cos >= 1f - kEpsilon)
            {
                return identity;
            }
            if (cos <= -1f + kEpsilon)
            {
                // opposite directions: half a turn about any axis square to from
                Vector3 axis = Vector3.Cross(from, Vector3.right);
                if (axis.magnitude < Vector3.kEpsilon)
                {
                    axis = Vector3.Cross(from, Vector3.up);
                }
                axis = axis.normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            // half way between the two: the axis is their cross product, w is 1 + cos
            Vector3 c = Vector3.Cross(from, to);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + cos));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (Dot(a, b) < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
        }

        // At most maxDegreesDelta of the way from from to to, along the shortest arc.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f)
            {
                return to;
            }
            float t = Math.Min(1f, maxDegreesDelta / angle);
            float cos = Dot(from, to);
            if (cos < 0f)
            {
                cos = -cos;
                to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
            }
            double arc = Math.Acos(Math.Min(cos, 1f));
            double sin = Math.Sin(arc);
            if (sin < 1e-6)
            {
                return to;
            }
            float wFrom = (float)(Math.Sin((1.0 - t) * arc) / sin);
            float wTo = (float)(Math.Sin(t * arc) / sin);
            return Normalize(new Quaternion(wFrom * from.x + wTo * to.x, wFrom * from.y + wTo * to.y, wFrom * from.z + wTo * to.z, wFrom * from.w + wTo * to.w));
        }

        // The angle in degrees of the turn from a to b.
        public static float Angle(Quaternion a, Quaternion b)
        {
            float cos = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return cos > 1f - kEpsilon ? 0f : (float)(Math.Acos(cos) * 2.0 * 180.0 / Math.PI);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // v + w t + u x t with t = 2 (u x v), u the vector part.
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 u = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 t = Vector3.Cross(u, point) * 2f;
            return point + t * rotation.w + Vector3.Cross(u, t);
        }

        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - kEpsilon; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            return unchecked(((x.GetHashCode() * 397 ^ y.GetHashCode()) * 397 ^ z.GetHashCode()) * 397 ^ w.GetHashCode());
        }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString("F5", c) + ", " + y.ToString("F5", c) + ", " + z.ToString("F5", c) + ", " + w.ToString("F5", c) + ")";
        }
    }
}
