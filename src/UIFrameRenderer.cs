/*
 * Draws a hollow rectangular frame as an NGUI widget, also while editing. OnFill emits four
 * separate quads, one per side, between the outer rectangle of width by height and an inner one
 * shrunk by lineWidth. Every side is mapped to the whole texture.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFrameRenderer : UITexture {

	public float lineWidth				= 40.0f;

	[SerializeField]
	private Vector3[] base_points = new Vector3[]{new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0)}; 
	private Vector3[] points;
	
	/// <summary>
	/// Left empty so the widget keeps its set width and height.
	/// </summary>
	public override void MakePixelPerfect()
	{
	}

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		// Four points per side, in the order outer corner, next outer corner, next inner corner,
		// inner corner, so each group of four forms one quad. With width 200 and lineWidth 40,
		// outer corners are at ±100 and inner at ±80, a border 20 thick.
		points = new Vector3[16];
		float v_height = height;
		float v_width = width;
		
		float v_insideHeight = height - lineWidth;
		float v_insideWidth = width - lineWidth;

		points[0] = new Vector3(base_points[0].x*v_width,	base_points[0].y * v_height, 0);
		points[1] = new Vector3(base_points[1].x*v_width,	base_points[1].y * v_height, 0);
		points[2] = new Vector3(base_points[1].x*v_insideWidth,		base_points[1].y * v_insideHeight, 0);
		points[3] = new Vector3(base_points[0].x*v_insideWidth, 	base_points[0].y * v_insideHeight, 0);

		
		points[4] = new Vector3(base_points[1].x*v_width,	base_points[1].y * v_height, 0);
		points[5] = new Vector3(base_points[2].x*v_width,	base_points[2].y * v_height, 0);
		points[6] = new Vector3(base_points[2].x*v_insideWidth,		base_points[2].y * v_insideHeight, 0);
		points[7] = new Vector3(base_points[1].x*v_insideWidth,		base_points[1].y * v_insideHeight , 0);

		points[8] = new Vector3(base_points[2].x*v_width,	base_points[2].y * v_height, 0);
		points[9] = new Vector3(base_points[3].x*v_width,	base_points[3].y * v_height, 0);
		points[10] = new Vector3(base_points[3].x*v_insideWidth,		base_points[3].y * v_insideHeight, 0);
		points[11] = new Vector3(base_points[2].x*v_insideWidth, 	base_points[2].y * v_insideHeight, 0);

		points[12] = new Vector3(base_points[3].x*v_width,	base_points[3].y * v_height, 0);
		points[13] = new Vector3(base_points[0].x*v_width, 	base_points[0].y * v_height, 0);
		points[14] = new Vector3(base_points[0].x*v_insideWidth, 	base_points[0].y * v_insideHeight, 0);
		points[15] = new Vector3(base_points[3].x*v_insideWidth,		base_points[3].y * v_insideHeight, 0);

		for(int i=0; i<16; i++)
		{
			verts.Add(points[i]);
		}

		for(int i=0; i<16; i++)
		{
			cols.Add(color);
		}

		// Each side quad gets the full 0 to 1 UV square, so the texture is repeated on every side,
		// not stretched round the ring.
		for(int i=0; i<4; i++)
		{
		uvs.Add(new Vector2(0f, 0f));
		uvs.Add(new Vector2(1.0f, 0f));
		uvs.Add(new Vector2(1.0f, 1.0f));
		uvs.Add(new Vector2(0f, 1.0f));
		}
	}

}
