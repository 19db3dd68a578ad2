/*
 * Renders one freehand sketch stroke. Pen points are stored in UI space, thinned by a spacing
 * derived from thickness, smoothed with an Akima spline, and pushed into a LineRenderer and an
 * optional selection outline. GetState and SetState move the raw points and style settings to and
 * from BookSketchLineState. The smoothed points are used for both drawing and hit-testing.
 */
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class BookSketchLine : MonoBehaviour
{
    private List<Vector2> origData = new List<Vector2>();
    private List<Vector2> akimaData = new List<Vector2>();
    public int colorIndex;
    public int opacityType;
    public int style;
    public Material[] styleMaterials;
    public LineRenderer lineRenderer;
    public int renderQueueDepth;
    public LineRenderer selectionLineRenderer;
    public float thickness = .01f;
    private Vector2 lastDrawPosition = Vector2.zero;
    /// <summary>
    /// Starts at -1 so the first UpdateLineRenderer call always rebuilds the spline.
    /// </summary>
    private float lastThickness = -1;
    private int penRestingFrameCounter;
    private int appliedStyle = -1;

    public float subdiv = 4;

    public BookSketchLineState GetState()
    {
        return new BookSketchLineState { data = origData.ToArray(), thickness = thickness, colorIndex = colorIndex, opacityType = opacityType, style = style };
    }

    public void SetState(BookSketchLineState state)
    {
        origData = new List<Vector2>(state.data);
        thickness = state.thickness;
        colorIndex = state.colorIndex;
        opacityType = state.opacityType;
        style = state.style;
        ConvertToAkima();
        UpdateLineRenderer();
    }

    // Adds a new screen point
    public void AppendNewPoint(Vector2 point)
    {
        // check if this is a new point or if the pen has been resting
        if (point == lastDrawPosition)
        {
            // A repeated position is still appended until the counter passes 5. The first sample
            // plus five repeats give six copies, and later repeats are dropped until the pen
            // moves.
            if (penRestingFrameCounter > 5)
            {
                return;
            }
        }
        else
        {
            penRestingFrameCounter = 0;
            lastDrawPosition = point;
        }

        penRestingFrameCounter++;

        // The resting check compares screen positions, but the stored point is in UI space, and
        // the whole spline is rebuilt on every append.
        origData.Add(UIDisplayInfo.ConvertScreenToUIPoint(point));
        ConvertToAkima();
        UpdateLineRenderer();
    }

    public void EndDrawing()
    {
    }

    public void Select()
    {
        selectionLineRenderer.enabled = true;
        UpdateSelection();
    }

    public void Deselect()
    {
        selectionLineRenderer.enabled = false;
    }

    public float GetNearestDistanceToPoint(Vector2 point)
    {
        var dist = float.MaxValue;
        for (var i = 0; i < akimaData.Count; i++)
        {
            dist = Mathf.Min(dist, Vector2.Distance(akimaData[i], point));
        }
        return dist;
    }

    private void ConvertToAkima()
    {
        var rendCamera = NGUISupplier.nGUICamera;
        // This gives world units per pixel. For example, orthographicSize 1 and pixelHeight 1000
        // give 0.002, so thickness 0.01 makes lineDensity 5, and with lossyScale.x 0.002 the
        // spline step is max(2.5, 5/4) = 2.5.
        var screenHeightRatio = rendCamera.orthographicSize * 2 / rendCamera.pixelHeight;
        var lineDensity = thickness / screenHeightRatio;

        // go through the origData and filter out points that are too close
        var tempLastPos = new Vector2(-999, -999);
        var filteredData = new List<Vector2>();

        // The -999 start lets the first point pass. The last raw point is skipped here and added
        // unconditionally below, so the stroke ends where the pen stopped even when that point
        // lies closer than lineDensity.
        for (var i = 0; i < origData.Count - 1; i++)
        {
            var t = origData[i];
            if (Vector2.Distance(tempLastPos, t) > lineDensity)
            {
                tempLastPos = t;
                filteredData.Add(t);
            }
        }

        if (origData.Count > 0)
        {
            filteredData.Add(origData[origData.Count - 1]);
        }

        // calc akima points
        akimaData = AkimaSpline.GetSpline(filteredData, Mathf.Max((screenHeightRatio / transform.lossyScale.x) * 2.5f, lineDensity / subdiv));

        lastThickness = thickness;
    }

    public void UpdateLineRenderer()
    {
        if (lastThickness != thickness)
        {
            ConvertToAkima();
        }

        // edge case for when the akimaData contains not enough points. 
        if (akimaData.Count < 2)
        {
            // When there are fewer than two spline points, for example after a single tap, a short
            // horizontal segment from the first raw point is drawn so the stroke stays visible.
            // This needs at least one raw point.
            akimaData.Clear();
            akimaData.Add(origData[0]);
            akimaData.Add(origData[0] + Vector2.right * Mathf.Max(thickness * 100, 2));
        }

        lineRenderer.SetVertexCount(akimaData.Count);
        for (var i = 0; i < akimaData.Count; i++)
        {
            lineRenderer.SetPosition(i, akimaData[i]);
        }

        if (appliedStyle != style)
        {
            var previous = lineRenderer.sharedMaterial;
            lineRenderer.sharedMaterial = styleMaterials[style];
            // The old material is destroyed only if it is not the previous style's shared
            // material. Such a material is a per-renderer copy, like the one Unity makes when
            // Update reads Renderer.material.
            if (appliedStyle >= 0 && previous != null && previous != styleMaterials[appliedStyle])
            {
                Destroy(previous);
            }
            appliedStyle = style;
        }
        lineRenderer.SetWidth(thickness, thickness);
        var col = BookPageSketchControl.GetLineColor(colorIndex);
        col.a = BookPageSketchControl.GetLineTransparency(opacityType);
        lineRenderer.SetColors(col, col);
        UpdateSelection();
    }

    private void UpdateSelection()
    {
        if (selectionLineRenderer.enabled)
        {
            selectionLineRenderer.SetVertexCount(akimaData.Count);
            for (var i = 0; i < akimaData.Count; i++)
            {
                selectionLineRenderer.SetPosition(i, akimaData[i]);
            }
            selectionLineRenderer.SetWidth(thickness, thickness);
        }
    }

    private void Update()
    {
        GetComponent<Renderer>().material.renderQueue = renderQueueDepth;
        // The selection outline sits one queue step above the line so it draws after it, and both
        // queues are reapplied every frame.
        selectionLineRenderer.material.renderQueue = renderQueueDepth + 1;
    }
}
