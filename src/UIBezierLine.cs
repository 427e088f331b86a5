/*
 * An NGUI texture widget that draws a BezierLine as a strip of quads. Each sub-segment between two
 * sampled points becomes four vertices pushed out to either side. These go into vertex, UV and
 * color lists that OnFill copies into NGUI's buffers. FillLine rebuilds the lists from the first
 * segments, while FillSegment appends to them.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIBezierLine : UITexture
{
    private bool inited = false;

    private Vector2 u1;
    private Vector2 u2;

    private List<Vector3> v = new List<Vector3>();
    private List<Vector2> u = new List<Vector2>();
    private List<Color> c = new List<Color>();

    private float half_width = 8;

    public BezierLine line;

    void Start()
    {
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Init runs on the first fill and finds the parent panel.
    /// </summary>
    private void Init()
    {
        panel = NGUITools.FindInParents<UIPanel>(gameObject);
        u1 = new Vector2(0, 1);
        u2 = new Vector2(1, 0);
        inited = true;
    }

    public override void MakePixelPerfect()
    {

    }

    public void FillSegment(BezierLine line, int segment_id)
    {
        if (!inited)
            Init();

        BezierSegment bs = line.GetSegment(segment_id);

        // Each call appends, so filling the same segment twice draws it twice.
        for (int i = 1; i < bs.segments_per_line; i++)
        {
            FillSubSegment(line, bs, i);
        }

        this.depth = 1;
        MarkAsChanged();
        this.depth = 2;
    }

    public void FillLine(int maxSegment)
    {
        // Fresh lists make a new fill replace the previous geometry instead of adding to it.
        v = new List<Vector3>();
        u = new List<Vector2>();
        c = new List<Color>();
        for (int i = 0; i < maxSegment; i++)
        {
            FillSegment(line, i);
        }

        this.depth = 1;
        MarkAsChanged();
        this.depth = 2;
    }

    public void FillSubSegment(BezierLine line, BezierSegment bs, int sub_segment_id)
    {
        if (!inited)
            Init();

        float start_t = (sub_segment_id - 1f) / (bs.segments_per_line - 1);
        float end_t = ((float)sub_segment_id / (bs.segments_per_line - 1));

        Vector3 p0 = line.Evaluate(start_t, bs);
        Vector3 p1 = line.Evaluate(end_t, bs);

        // The corners lie half_width to each side of the sub-segment's direction, making the strip
        // 16 units wide.
        Vector3 p00 = p0 + UILineRenderer.RotateVector((p1 - p0).normalized * half_width, -90);
        Vector3 p01 = p0 + UILineRenderer.RotateVector((p1 - p0).normalized * half_width, 90);
        Vector3 p11 = p1 + UILineRenderer.RotateVector((p1 - p0).normalized * half_width, 90); ;
        Vector3 p10 = p1 + UILineRenderer.RotateVector((p1 - p0).normalized * half_width, - 90);

        v.Add(p00);
        v.Add(p01);
        v.Add(p11);
        v.Add(p10);

        // Maps p00 to (1,0), p01 to (1,1), p11 to (0,1) and p10 to (0,0), so every quad shows the
        // whole texture.
        u.Add(u2);
        u.Add(new Vector2(u2.x, u1.y));
        u.Add(u1);
        u.Add(new Vector2(u1.x, u2.y));
        
        c.Add(Color.white);
        c.Add(Color.white);
        c.Add(Color.white);
        c.Add(Color.white);
	}

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        foreach (var i in v)
        {
            verts.Add(i);
        }

        foreach (var i in u)
        {
            uvs.Add(i);
        }

        foreach (var i in c)
        {
            cols.Add(i);
        }
    }
}
