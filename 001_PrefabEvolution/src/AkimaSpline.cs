/*
 * Turns a list of 2D control points into a dense list of points along a smooth curve through them.
 * GetSpline has AkimaSetTracePoints fit one cubic per pair of neighbouring points, separately for
 * x and for y, with the point index as the curve parameter. It then has AkimaRasterize sample
 * those cubics with a step sized to each segment's extent. With fewer than three points the
 * segments are straight lines instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AkimaSpline : MonoBehaviour
{
    public static List<Vector2> GetSpline(List<Vector2> plist, float _pixelStep)
    {
        cAkima p = AkimaSetTracePoints(plist, ((List<Vector2>)plist).Count);
        List<Vector2> trace = AkimaRasterize(p, _pixelStep);
        return trace;
    }

    /// <summary>
    /// Returns per-segment coefficients so that segment i, for u from 0 to 1, is x = xA*u^3 +
    /// xB*u^2 + xC*u + xD, and likewise for y. xD and yD hold the segment's start point.
    /// </summary>
    public static cAkima AkimaSetTracePoints(List<Vector2> points, int n)
    {
        int i;
        float numerator;
        float denominator;
        var p = new cAkima();
        p._numPoints = n;
        // With one or two points each segment is a straight line: xC is the step to the next
        // point, and the last entry keeps xC and yC at 0. A single point gives no segments at all.
        if (n < 3)
        {
            p.xA = new float[n];
            p.xB = new float[n];
            p.xC = new float[n];
            p.xD = new float[n];
            p.yA = new float[n];
            p.yB = new float[n];
            p.yC = new float[n];
            p.yD = new float[n];
            for (i = 0; i < n; i++)
            {
                p.xD[i] = points[i].x;
                p.xB[i] = 0;
                p.xA[i] = 0;
                p.yD[i] = points[i].y;
                p.yB[i] = 0;
                p.yA[i] = 0;
                if (i != n - 1)
                {
                    p.xC[i] = points[i + 1].x - points[i].x;
                    p.yC[i] = points[i + 1].y - points[i].y;
                }
            }
        }
        else
        {
            // Two slots are added before and two after the real points, which sit at y[2] through
            // y[n-3], so the tangent formula has neighbours at both ends.
            n = n + 4;
            var T = new float[n + 4];
            var y = new float[n + 4];
            var m = new float[n + 4];
            var t = new float[n + 4];
            for (i = 0; i < n; i++)
            {
                T[i] = i - 2;
            }
            for (i = 0; i < n - 4; i++)
            {
                y[i + 2] = points[i].x;
            }
            // Because the parameter advances by 1 per point, the slope of each step is simply the
            // coordinate difference.
            for (i = 2; i < n - 3; i++)
            {
                m[i] = y[i + 1] - y[i];
            }
            // Two points before the first are extrapolated so the slopes continue linearly: m[1] =
            // 2*m[2] - m[3] and m[0] = 2*m[1] - m[2]. Example: x values 0, 1, 3 give m[2]=1 and
            // m[3]=2, then y[1]=0, m[1]=0, y[0]=1, m[0]=-1.
            y[1] = m[3] - 2 * m[2] + y[2];
            m[1] = y[2] - y[1];
            y[0] = m[2] - 2 * m[1] + y[1];
            m[0] = y[1] - y[0];
            y[n - 2] = 2 * m[n - 4] - m[n - 5] + y[n - 3];
            y[n - 1] = 2 * m[n - 3] - m[n - 4] + y[n - 2];
            for (i = n - 3; i < n - 1; i++)
            {
                m[i] = y[i + 1] - y[i];
            }
            // Akima tangent: each adjoining slope is weighted by how much the slope changes on the
            // opposite side, so a flat stretch pulls the tangent toward itself. Example: m = 0, 1,
            // 2, 4 around i gives (|4-2|*1 + |1-0|*2) / (2 + 1) = 4/3.
            for (i = 2; i < n - 2; i++)
            {
                numerator = Mathf.Abs(m[i + 1] - m[i]) * m[i - 1] + Mathf.Abs(m[i - 1] - m[i - 2]) * m[i];
                denominator = Mathf.Abs(m[i + 1] - m[i]) + Mathf.Abs(m[i - 1] - m[i - 2]);
                if (denominator != 0)
                {
                    t[i] = numerator / denominator;
                }
                else
                {
                    // Both slope changes are zero, so the weights vanish and the tangent falls
                    // back to the mean of the two adjoining slopes.
                    t[i] = (m[i - 1] + m[i]) * 0.5f;
                }
            }
            p.xA = new float[n];
            p.xB = new float[n];
            p.xC = new float[n];
            p.xD = new float[n];
            // Hermite coefficients on a unit interval: at u = 1, A+B+C+D equals y[i] + m[i], the
            // next point, and 3A+2B+C equals t[i+1], so neighbouring segments join with matching
            // tangents.
            for (i = 2; i < n - 2; i++)
            {
                p.xD[i - 2] = y[i];
                p.xC[i - 2] = t[i];
                p.xB[i - 2] = 3 * m[i] - 2 * t[i] - t[i + 1];
                p.xA[i - 2] = t[i] + t[i + 1] - 2 * m[i];
            }
            for (i = 0; i < n - 4; i++)
            {
                y[i + 2] = points[i].y;
            }
            for (i = 2; i < n - 3; i++)
            {
                m[i] = y[i + 1] - y[i];
            }
            y[1] = m[3] - 2 * m[2] + y[2];
            m[1] = y[2] - y[1];
            y[0] = m[2] - 2 * m[1] + y[1];
            m[0] = y[1] - y[0];
            y[n - 2] = 2 * m[n - 4] - m[n - 5] + y[n - 3];
            y[n - 1] = 2 * m[n - 3] - m[n - 4] + y[n - 2];
            for (i = n - 3; i < n - 1; i++)
            {
                m[i] = y[i + 1] - y[i];
            }
            for (i = 2; i < n - 2; i++)
            {
                numerator = Mathf.Abs(m[i + 1] - m[i]) * m[i - 1] + Mathf.Abs(m[i - 1] - m[i - 2]) * m[i];
                denominator = Mathf.Abs(m[i + 1] - m[i]) + Mathf.Abs(m[i - 1] - m[i - 2]);
                if (denominator != 0)
                {
                    t[i] = numerator / denominator;
                }
                else
                {
                    t[i] = (m[i - 1] + m[i]) * 0.5f;
                }
            }
            p.yA = new float[n];
            p.yB = new float[n];
            p.yC = new float[n];
            p.yD = new float[n];
            for (i = 2; i < n - 2; i++)
            {
                p.yD[i - 2] = y[i];
                p.yC[i - 2] = t[i];
                p.yB[i - 2] = 3 * m[i] - 2 * t[i] - t[i + 1];
                p.yA[i - 2] = t[i] + t[i + 1] - 2 * m[i];
            }
        }
        return p;
    }

    /// <summary>
    /// The parameter step is pixelStep divided by the larger of the segment's x and y extents, so
    /// samples land about pixelStep apart along the dominant axis. Example: extents 10 and 4 with
    /// pixelStep 2.5 give a step of 0.25, sampling u = 0, 0.25, 0.5, 0.75.
    /// </summary>
    public static List<Vector2> AkimaRasterize(cAkima p, float pixelStep = 2.5f)
    {
        float t, tSquared, tCubed;
        float xx, xy, yx, yy;
        float distX, distY, dist;
        float xA, xB, xC, xD, yA, yB, yC, yD;
        var Trace = new List<Vector2>();
        for (var i = 0; i < p._numPoints - 1; i++)
        {
            distX = Mathf.Abs(p.xD[i + 1] - p.xD[i]);
            distY = Mathf.Abs(p.yD[i + 1] - p.yD[i]);
            // If both extents are zero the float division yields infinity, so that segment
            // contributes only its start point.
            if (distX > distY)
            {
                dist = pixelStep / distX;
            }
            else
            {
                dist = pixelStep / distY;
            }
            xA = p.xA[i];
            xB = p.xB[i];
            xC = p.xC[i];
            xD = p.xD[i];
            yA = p.yA[i];
            yB = p.yB[i];
            yC = p.yC[i];
            yD = p.yD[i];
            t = 0.0f;
            // u stops short of 1, so each segment's end comes from the next segment's start and
            // the curve's final point is not added. pixelStep must be positive, or u never
            // advances.
            while (t < 1.0f)
            {
                tSquared = t * t;
                tCubed = tSquared * t;
                Trace.Add(new Vector2(xA * tCubed + xB * tSquared + xC * t + xD, yA * tCubed + yB * tSquared + yC * t + yD));
                t += dist;
            }
        }
        return Trace;
    }
}
