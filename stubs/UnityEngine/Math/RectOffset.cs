// Stand-in for Unity's RectOffset: plain class (a reference type, as in Unity) with real math, members the project calls.
using System;
using System.Globalization;

namespace UnityEngine;

[Serializable]
public class RectOffset
{
    public int left;
    public int right;
    public int top;
    public int bottom;

    public RectOffset() { }
    public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

    public override string ToString() =>
        string.Format(CultureInfo.InvariantCulture, "RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom);
}
