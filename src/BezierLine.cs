/*
 * Stores a chain of cubic Bezier segments in parallel arrays: consecutive segments share an end
 * point, and each segment owns two control points and a sample count. It hands out segment copies
 * that editors change and write back with ApplaySegment. Evaluate samples a segment, and the gizmo
 * draws every segment as a polyline while the object is selected.
 */
using System;
using UnityEngine;

public class BezierLine : MonoBehaviour
{
    [HideInInspector]
    public int current_segment_id = 0;

    public UIRoot root;

    [SerializeField]
    public Vector3[] points = new Vector3[0];
    [SerializeField]
    public int[] segments_per_line = new int[0];
    [SerializeField]
    public Vector3[] tangents = new Vector3[0];

    void Awake()
    {

    }

    /// <summary>
    /// Appends one segment ending at point; on an empty line it first seeds the origin as the
    /// start, so the first call yields points [0, point], one sample count of 50 and two tangents.
    /// </summary>
    public void AddPoint(Vector3 point)
    {
        if (points.Length == 0)
        {
            // Scene has no points, add the first segment
            Array.Resize(ref points, 1);
            points[0] = Vector3.zero;
        }

        int pointCount = points.Length;
        Array.Resize(ref points, pointCount + 1);
        pointCount += 1;
        Array.Resize(ref segments_per_line, pointCount - 1);
        // There are two tangents per segment, so three points give length 4, and the new segment's
        // tangents at indices 2 and 3 start one unit right and up of its two end points.
        Array.Resize(ref tangents, (pointCount - 2) * 2 + 2);
        points[points.Length - 1] = point;
        segments_per_line[segments_per_line.Length - 1] = 50;

        tangents[tangents.Length - 2] = points[points.Length - 2] + new Vector3(1, 1, 0);
        tangents[tangents.Length - 1] = points[points.Length - 1] + new Vector3(1, 1, 0);
    }

    /// <summary>
    /// Returns null for any index at or past the segment count; the returned object is a copy, so
    /// changes reach the line only through ApplaySegment.
    /// </summary>
    public BezierSegment GetSegment(int idx)
    {
        if (idx >= segments_per_line.Length)
            return null;

        return new BezierSegment
        {
            index = idx,
            point1 = points[idx + 0],
            point2 = points[idx + 1],
            tangent1 = tangents[idx * 2 + 0],
            tangent2 = tangents[idx * 2 + 1],
            segments_per_line = segments_per_line[idx]
        };
    }

    public void SetCurrentSegment(int i)
    {
        current_segment_id = i;
    }

    public void ApplaySegment(BezierSegment bs)
    {
        int idx = bs.index;

        points[idx + 0] = bs.point1;
        points[idx + 1] = bs.point2;
        tangents[idx * 2 + 0] = bs.tangent1;
        tangents[idx * 2 + 1] = bs.tangent2;
        segments_per_line[idx] = bs.segments_per_line;
    }

    public Vector3 Evaluate(float t, BezierSegment segment)
    {
        float u = 1.0f - t;

        // Attractors
        Vector3 p0 = segment.point1;
        Vector3 p3 = segment.point2;

        // Control points
        Vector3 p1 = segment.tangent1;
        Vector3 p2 = segment.tangent2;

        // Cubic Bernstein form: t=0 gives point1, t=1 gives point2, and t=0.5 gives (p0 + 3p1 +
        // 3p2 + p3) / 8.
        return (u * u * u * p0) + (3 * t * u * u * p1) + (3 * t * t * u * p2) + (t * t * t * p3);
    }

    public void OnDrawGizmosSelected()
    {
        for (int j = 0; j < segments_per_line.Length; j++)
        {
            Gizmos.color = (j == current_segment_id) ? Color.green : Color.blue;

            BezierSegment segment = GetSegment(j);
            for (int i = 1; i < segment.segments_per_line; i++)
            {
                // With 50 samples a segment is drawn as 49 straight pieces, with t stepping by
                // 1/49.
                float start_t = (i - 1.0f) / (segment.segments_per_line - 1);
                float end_t = ((float)i / (segment.segments_per_line - 1));

                Vector3 point1 = Evaluate(start_t, segment);
                point1 *= 0.6f;

                point1.x += 400;
                point1.y += 240;

                Vector3 point2 = Evaluate(end_t, segment);
                point2 *= 0.6f;

                point2.x += 400;
                point2.y += 240;

                Gizmos.DrawLine(point1, point2);
            }
        }
    }
}

public class BezierSegment
{
    public int index;

    public Vector3 point1;
    public Vector3 tangent1;
    public Vector3 point2;
    public Vector3 tangent2;

    public int segments_per_line;
}
