// Stand-in for Unity's Quaternion: plain value type with real math, members the project calls.
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace UnityEngine;

[Serializable]
public struct Quaternion : IEquatable<Quaternion>
{
    private const float Tiny = 1E-6F;

    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }


    public static Quaternion identity => new Quaternion(0F, 0F, 0F, 1F);

    public static Quaternion operator *(Quaternion lhs, Quaternion rhs) => new Quaternion(
        lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
        lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
        lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
        lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);

    /// <summary>The point turned by the (unit) rotation: p + 2w(u x p) + 2u x (u x p), u being the vector part.</summary>
    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        Vector3 u = new Vector3(rotation.x, rotation.y, rotation.z);
        Vector3 twice = 2F * Vector3.Cross(u, point);
        return point + rotation.w * twice + Vector3.Cross(u, twice);
    }

    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        float mag = axis.magnitude;
        if (mag < Tiny) return identity;
        axis /= mag;
        float half = angle * Mathf.Deg2Rad * 0.5F;
        float s = (float)Math.Sin(half);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
    }

    public static Quaternion Euler(float x, float y, float z)
    {
        float hx = x * Mathf.Deg2Rad * 0.5F, hy = y * Mathf.Deg2Rad * 0.5F, hz = z * Mathf.Deg2Rad * 0.5F;
        Quaternion qX = new Quaternion((float)Math.Sin(hx), 0F, 0F, (float)Math.Cos(hx));
        Quaternion qY = new Quaternion(0F, (float)Math.Sin(hy), 0F, (float)Math.Cos(hy));
        Quaternion qZ = new Quaternion(0F, 0F, (float)Math.Sin(hz), (float)Math.Cos(hz));
        return qY * qX * qZ;
    }

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    /// <summary>The angles that Euler turns back into this rotation (about z, then x, then y), each in [0, 360).</summary>
    [XmlIgnore]
    public Vector3 eulerAngles
    {
        get
        {
            // Rows of the rotation matrix R = Ry * Rx * Rz: R12 = -sin(ax), R02 and R22 give ay, R10 and R11 give az.
            float r02 = 2F * (x * z + w * y), r12 = 2F * (y * z - w * x), r22 = 1F - 2F * (x * x + y * y);
            float r10 = 2F * (x * y + w * z), r11 = 1F - 2F * (x * x + z * z);
            float ax = (float)Math.Asin(Math.Clamp(-r12, -1F, 1F)), ay, az;
            if (Math.Abs(r12) < 0.9999F)
            {
                ay = (float)Math.Atan2(r02, r22);
                az = (float)Math.Atan2(r10, r11);
            }
            else
            {
                // Looking straight up or down only the sum of the y and z turns counts: all of it goes to y.
                float r00 = 1F - 2F * (y * y + z * z), r01 = 2F * (x * y - w * z);
                ay = (float)Math.Atan2(r12 < 0F ? r01 : -r01, r00);
                az = 0F;
            }
            return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
        }
    }

    // Radians to degrees in [0, 360); a hair below 360 counts as 0.
    private static float Degrees(float radians)
    {
        float d = Mathf.Repeat(radians * Mathf.Rad2Deg, 360F);
        return d > 359.999F ? 0F : d;
    }

    public static Quaternion Inverse(Quaternion rotation) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);

    public static Quaternion Normalize(Quaternion q)
    {
        float mag = (float)Math.Sqrt(Dot(q, q));
        if (mag == 0F) return identity;
        return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

    public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
    {
        if (Dot(a, b) < 0F) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

    public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
    {
        // b and -b are the same rotation: the one nearer a gives the shorter way round.
        float cos = Dot(a, b);
        if (cos < 0F)
        {
            cos = -cos;
            b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        }
        // Nearly the same rotation: the blend is as good and needs no division by a tiny sine.
        if (cos > 0.9995F) return LerpUnclamped(a, b, t);
        double angle = Math.Acos(cos), sin = Math.Sin(angle);
        float wa = (float)(Math.Sin((1 - t) * angle) / sin), wb = (float)(Math.Sin(t * angle) / sin);
        return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
    }

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
    {
        Vector3 from = fromDirection.normalized, to = toDirection.normalized;
        if (from.sqrMagnitude == 0F || to.sqrMagnitude == 0F) return identity;
        float d = Vector3.Dot(from, to);
        if (d >= 1F - Tiny) return identity;
        if (d <= -1F + Tiny)
        {
            Vector3 axis = Vector3.Cross(Vector3.right, from);
            if (axis.sqrMagnitude < Tiny) axis = Vector3.Cross(Vector3.up, from);
            return AngleAxis(180F, axis);
        }
        Vector3 c = Vector3.Cross(from, to);
        return Normalize(new Quaternion(c.x, c.y, c.z, 1F + d));
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        float mag = forward.magnitude;
        // A zero or near-zero forward gives identity here without any message, whereas Unity also
        // logs "Look rotation viewing vector is zero".
        if (mag < Tiny) return identity;
        Vector3 zAxis = forward / mag;
        Vector3 xAxis = Vector3.Cross(upwards, zAxis);
        float xMag = xAxis.magnitude;
        if (xMag < Tiny) return FromToRotation(Vector3.forward, zAxis);
        xAxis /= xMag;
        Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
        return FromBasis(xAxis, yAxis, zAxis);
    }

    internal static Quaternion FromBasis(Vector3 c0, Vector3 c1, Vector3 c2)
    {
        float m00 = c0.x, m10 = c0.y, m20 = c0.z;
        float m01 = c1.x, m11 = c1.y, m21 = c1.z;
        float m02 = c2.x, m12 = c2.y, m22 = c2.z;
        float trace = m00 + m11 + m22;
        Quaternion q;
        if (trace > 0F)
        {
            float s = (float)Math.Sqrt(trace + 1F) * 2F;
            q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25F * s);
        }
        else if (m00 > m11 && m00 > m22)
        {
            float s = (float)Math.Sqrt(1F + m00 - m11 - m22) * 2F;
            q = new Quaternion(0.25F * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
        }
        else if (m11 > m22)
        {
            float s = (float)Math.Sqrt(1F + m11 - m00 - m22) * 2F;
            q = new Quaternion((m01 + m10) / s, 0.25F * s, (m12 + m21) / s, (m02 - m20) / s);
        }
        else
        {
            float s = (float)Math.Sqrt(1F + m22 - m00 - m11) * 2F;
            q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25F * s, (m10 - m01) / s);
        }
        return Normalize(q);
    }

    public override bool Equals(object other) => other is Quaternion q && Equals(q);
    /// <summary>
    /// This compares with ==, so a quaternion holding NaN is not equal to itself, whereas Unity's
    /// Equals compares each component with float.Equals, which counts NaN as equal to NaN.
    /// </summary>
    public bool Equals(Quaternion other) => x == other.x && y == other.y && z == other.z && w == other.w;
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);

    public override string ToString() => ToString("F1");
    public string ToString(string format) =>
        "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " +
        z.ToString(format, CultureInfo.InvariantCulture) + ", " + w.ToString(format, CultureInfo.InvariantCulture) + ")";
}
