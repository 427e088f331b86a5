/*
 * A sprite widget that draws its sprite five times side by side, each copy a fifth of the width
 * and the full height. MakePixelPerfect is overridden to do nothing, so the widget keeps the size
 * it was given.
 */
using UnityEngine;

public class UISlotBackground : UI2DSprite 
{
    public override void MakePixelPerfect()
    {
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        float left = this.width / -2f;
        float dw = this.width / 5f;
        Rect rect = new Rect( left, this.height/ -2f, this.width/ 5f, this.height);

        for (int i = 0; i < 5; i++)
        {
            verts.Add(new Vector3(rect.xMin, rect.yMin));
            verts.Add(new Vector3(rect.xMin, rect.yMax));
            verts.Add(new Vector3(rect.xMax, rect.yMax));
            verts.Add(new Vector3(rect.xMax, rect.yMin));

            cols.Add(this.color);
            cols.Add(this.color);
            cols.Add(this.color);
            cols.Add(this.color);

            uvs.Add(this.sprite2D.uv[2]);
            uvs.Add(this.sprite2D.uv[0]);
            uvs.Add(this.sprite2D.uv[1]);
            uvs.Add(this.sprite2D.uv[3]);

            // Each pass shifts the quad right by one fifth, so five passes cover the width from
            // left to right.
            rect.x += dw;
        }
    }
}
