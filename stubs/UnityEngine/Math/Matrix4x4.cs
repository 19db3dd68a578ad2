// Stand-in for Unity's Matrix4x4: a 4x4 matrix for the transforms' point and vector math, members the project calls.
using System;

namespace UnityEngine;

[Serializable]
public struct Matrix4x4
{
    // Row after row; a matrix is never changed once made, and a default one is all zeros.
    private readonly float[] cells;

    private Matrix4x4(float[] cells) { this.cells = cells; }

    private float At(int row, int column) => cells == null ? 0F : cells[row * 4 + column];

    private static Matrix4x4 Make(Func<int, int, float> cell)
    {
        float[] cells = new float[16];
        for (int i = 0; i < 16; i++) cells[i] = cell(i / 4, i % 4);
        return new Matrix4x4(cells);
    }

    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) =>
        Make((r, c) => a.At(r, 0) * b.At(0, c) + a.At(r, 1) * b.At(1, c) + a.At(r, 2) * b.At(2, c) + a.At(r, 3) * b.At(3, c));

    public Matrix4x4 transpose
    {
        get
        {
            Matrix4x4 m = this;
            return Make((r, c) => m.At(c, r));
        }
    }

    public Vector3 MultiplyVector(Vector3 v) => new Vector3(RowTimes(0, v), RowTimes(1, v), RowTimes(2, v));
    public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(At(0, 3), At(1, 3), At(2, 3));
    private float RowTimes(int row, Vector3 v) => At(row, 0) * v.x + At(row, 1) * v.y + At(row, 2) * v.z;

    /// <summary>Scales, then rotates, then moves: the columns are the turned and scaled axes and the position.</summary>
    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
    {
        Vector3 x = q * new Vector3(s.x, 0F, 0F), y = q * new Vector3(0F, s.y, 0F), z = q * new Vector3(0F, 0F, s.z);
        return new Matrix4x4(new[] { x.x, y.x, z.x, pos.x, x.y, y.y, z.y, pos.y, x.z, y.z, z.z, pos.z, 0F, 0F, 0F, 1F });
    }

    /// <summary>By Gauss-Jordan elimination on the largest pivots; a singular matrix gives all zeros.</summary>
    public Matrix4x4 inverse
    {
        get
        {
            double[,] m = new double[4, 8];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++) m[r, c] = At(r, c);
                m[r, 4 + r] = 1;
            }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++) if (Math.Abs(m[r, col]) > Math.Abs(m[pivot, col])) pivot = r;
                if (m[pivot, col] == 0) return new Matrix4x4();
                double scale = m[pivot, col];
                for (int c = 0; c < 8; c++) (m[col, c], m[pivot, c]) = (m[pivot, c], m[col, c]);
                for (int c = 0; c < 8; c++) m[col, c] /= scale;
                for (int r = 0; r < 4; r++)
                {
                    double f = r == col ? 0 : m[r, col];
                    for (int c = 0; c < 8; c++) m[r, c] -= f * m[col, c];
                }
            }
            return Make((r, c) => (float)m[r, 4 + c]);
        }
    }
}
