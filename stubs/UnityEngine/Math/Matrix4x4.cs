// Stand-in for Unity's Matrix4x4: plain value type with real math, members the project calls.
using System;

namespace UnityEngine;

[Serializable]
public struct Matrix4x4 : IEquatable<Matrix4x4>
{
    public float m00, m10, m20, m30;
    public float m01, m11, m21, m31;
    public float m02, m12, m22, m32;
    public float m03, m13, m23, m33;

    public float this[int row, int column]
    {
        get => this[row + column * 4];
        set => this[row + column * 4] = value;
    }

    public float this[int index]
    {
        get
        {
            switch (index)
            {
                case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                default: throw new IndexOutOfRangeException("Invalid matrix index!");
            }
        }
        set
        {
            switch (index)
            {
                case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
                default: throw new IndexOutOfRangeException("Invalid matrix index!");
            }
        }
    }

    public static Matrix4x4 zero => new Matrix4x4();

    public Vector4 GetColumn(int index)
    {
        switch (index)
        {
            case 0: return new Vector4(m00, m10, m20, m30);
            case 1: return new Vector4(m01, m11, m21, m31);
            case 2: return new Vector4(m02, m12, m22, m32);
            case 3: return new Vector4(m03, m13, m23, m33);
            default: throw new IndexOutOfRangeException("Invalid column index!");
        }
    }

    public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
    {
        Matrix4x4 res = new Matrix4x4();
        for (int r = 0; r < 4; r++)
            for (int c = 0; c < 4; c++)
                res[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
        return res;
    }

    public Vector3 MultiplyPoint3x4(Vector3 point) => new Vector3(
        m00 * point.x + m01 * point.y + m02 * point.z + m03,
        m10 * point.x + m11 * point.y + m12 * point.z + m13,
        m20 * point.x + m21 * point.y + m22 * point.z + m23);

    public Vector3 MultiplyVector(Vector3 vector) => new Vector3(
        m00 * vector.x + m01 * vector.y + m02 * vector.z,
        m10 * vector.x + m11 * vector.y + m12 * vector.z,
        m20 * vector.x + m21 * vector.y + m22 * vector.z);

    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
    {
        float x = q.x * 2F, y = q.y * 2F, z = q.z * 2F;
        float xx = q.x * x, yy = q.y * y, zz = q.z * z;
        float xy = q.x * y, xz = q.x * z, yz = q.y * z;
        float wx = q.w * x, wy = q.w * y, wz = q.w * z;
        Matrix4x4 m;
        m.m00 = (1F - (yy + zz)) * s.x; m.m10 = (xy + wz) * s.x; m.m20 = (xz - wy) * s.x; m.m30 = 0F;
        m.m01 = (xy - wz) * s.y; m.m11 = (1F - (xx + zz)) * s.y; m.m21 = (yz + wx) * s.y; m.m31 = 0F;
        m.m02 = (xz + wy) * s.z; m.m12 = (yz - wx) * s.z; m.m22 = (1F - (xx + yy)) * s.z; m.m32 = 0F;
        m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z; m.m33 = 1F;
        return m;
    }

    public Matrix4x4 transpose
    {
        get
        {
            Matrix4x4 t;
            t.m00 = m00; t.m01 = m10; t.m02 = m20; t.m03 = m30;
            t.m10 = m01; t.m11 = m11; t.m12 = m21; t.m13 = m31;
            t.m20 = m02; t.m21 = m12; t.m22 = m22; t.m23 = m32;
            t.m30 = m03; t.m31 = m13; t.m32 = m23; t.m33 = m33;
            return t;
        }
    }

    public Matrix4x4 inverse => Inverse(this);

    public static Matrix4x4 Inverse(Matrix4x4 m)
    {
        float det = Cofactors(m, out Matrix4x4 adj);
        if (det == 0F) return zero;
        float inv = 1F / det;
        for (int i = 0; i < 16; i++) adj[i] *= inv;
        return adj;
    }

    private static float Cofactors(Matrix4x4 m, out Matrix4x4 adjugate)
    {
        float s0 = m.m00 * m.m11 - m.m10 * m.m01, s1 = m.m00 * m.m12 - m.m10 * m.m02, s2 = m.m00 * m.m13 - m.m10 * m.m03;
        float s3 = m.m01 * m.m12 - m.m11 * m.m02, s4 = m.m01 * m.m13 - m.m11 * m.m03, s5 = m.m02 * m.m13 - m.m12 * m.m03;
        float c5 = m.m22 * m.m33 - m.m32 * m.m23, c4 = m.m21 * m.m33 - m.m31 * m.m23, c3 = m.m21 * m.m32 - m.m31 * m.m22;
        float c2 = m.m20 * m.m33 - m.m30 * m.m23, c1 = m.m20 * m.m32 - m.m30 * m.m22, c0 = m.m20 * m.m31 - m.m30 * m.m21;
        Matrix4x4 a;
        a.m00 = m.m11 * c5 - m.m12 * c4 + m.m13 * c3;
        a.m01 = -m.m01 * c5 + m.m02 * c4 - m.m03 * c3;
        a.m02 = m.m31 * s5 - m.m32 * s4 + m.m33 * s3;
        a.m03 = -m.m21 * s5 + m.m22 * s4 - m.m23 * s3;
        a.m10 = -m.m10 * c5 + m.m12 * c2 - m.m13 * c1;
        a.m11 = m.m00 * c5 - m.m02 * c2 + m.m03 * c1;
        a.m12 = -m.m30 * s5 + m.m32 * s2 - m.m33 * s1;
        a.m13 = m.m20 * s5 - m.m22 * s2 + m.m23 * s1;
        a.m20 = m.m10 * c4 - m.m11 * c2 + m.m13 * c0;
        a.m21 = -m.m00 * c4 + m.m01 * c2 - m.m03 * c0;
        a.m22 = m.m30 * s4 - m.m31 * s2 + m.m33 * s0;
        a.m23 = -m.m20 * s4 + m.m21 * s2 - m.m23 * s0;
        a.m30 = -m.m10 * c3 + m.m11 * c1 - m.m12 * c0;
        a.m31 = m.m00 * c3 - m.m01 * c1 + m.m02 * c0;
        a.m32 = -m.m30 * s3 + m.m31 * s1 - m.m32 * s0;
        a.m33 = m.m20 * s3 - m.m21 * s1 + m.m22 * s0;
        adjugate = a;
        return s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
    }

    public override bool Equals(object other) => other is Matrix4x4 m && Equals(m);

    public bool Equals(Matrix4x4 other) =>
        GetColumn(0).Equals(other.GetColumn(0)) && GetColumn(1).Equals(other.GetColumn(1)) &&
        GetColumn(2).Equals(other.GetColumn(2)) && GetColumn(3).Equals(other.GetColumn(3));

    public override int GetHashCode() =>
        GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);

    public override string ToString() => ToString("F5");

    public string ToString(string format)
    {
        var sb = new System.Text.StringBuilder();
        for (int r = 0; r < 4; r++)
            for (int c = 0; c < 4; c++)
                sb.Append(Mathf.Format(this[r, c], format)).Append(c < 3 ? '\t' : '\n');
        return sb.ToString();
    }
}
