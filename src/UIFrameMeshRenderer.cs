/*
 * Builds a flat rectangular frame mesh: an outer rectangle of width by height with a border cut
 * inward by lineWidth, textured from a sprite. Awake creates the mesh and a private material, so
 * Init must run after Awake before the frame has any geometry. The alpha setter then rewrites
 * every vertex colour through SetAlpha.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(MeshRenderer), typeof(MeshFilter))]
public class UIFrameMeshRenderer : MonoBehaviour {
	public float lineWidth				= 100.0f;
	public float width					= 200.0f;
	public float height					= 200.0f;
	private Color color					= Color.white;
	public bool updateMesh = false;
	/// <summary>
	/// Unit-square corners in the order bottom-left, top-left, top-right, bottom-right, scaled by
	/// the outer or inner size to get vertex positions.
	/// </summary>
	private Vector3[] base_points = new Vector3[]{new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0)}; 
	private Vector3[] points;
	private MeshFilter mf;
	private MeshRenderer mr;
	private Mesh mesh;
	public Sprite sprite2D;
	private Color[] colors;

	public float alpha
	{
		get { return color.a; }
		set 
		{ 
			color.a = value; 
			SetAlpha();
		}
	}

	void Awake()
	{
		mf = GetComponent<MeshFilter>();
		mr = GetComponent<MeshRenderer>();
		
		mesh = new Mesh();
		mf.mesh = mesh;
		// A new material per instance, so setting its mainTexture in Init changes only this frame.
		mr.sharedMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
	}

	// The mesh and material belong to this frame alone.
	void OnDestroy()
	{
		Destroy(mr.sharedMaterial);
		Destroy(mesh);
	}

	void Start () {
	}
	
	/// <summary>
	/// lineWidth is taken off the whole width and height, so each side of the border is half of it
	/// thick. With a 200 by 200 size and the default 26, the inner corners sit at ±87 against ±100
	/// outside, a border 13 units thick.
	/// </summary>
	public void Init(Vector2 size, Sprite sprite, float lineWidth = 26)
	{
		this.sprite2D = sprite;
		width	= size.x;
		height	= size.y;
		this.lineWidth = lineWidth;
		mr.sharedMaterial.mainTexture = sprite2D.texture;
		BuildMesh();
	}

	void BuildMesh()
	{
		float v_height = height;
		float v_width = width;
		
		float v_insideHeight = height - lineWidth;
		float v_insideWidth = width - lineWidth;
		
		// Vertices alternate outer and inner corner, going left, top, right, bottom round the
		// ring; the last pair repeats the first corner so the closing side gets its own UVs.
		var vertices = new List<Vector3>{
			new Vector3(base_points[0].x*v_width,	base_points[0].y*v_height, 0),	// 0	left
			new Vector3(base_points[0].x*v_insideWidth, 	base_points[0].y*v_insideHeight, 0), 	// 0
			new Vector3(base_points[1].x*v_width,	base_points[1].y*v_height, 0),	// 1	top
			new Vector3(base_points[1].x*v_insideWidth,		base_points[1].y*v_insideHeight , 0),		// 1
			new Vector3(base_points[2].x*v_width,	base_points[2].y*v_height, 0),	// 2	right
			new Vector3(base_points[2].x*v_insideWidth, 	base_points[2].y*v_insideHeight, 0), 	// 2
			new Vector3(base_points[3].x*v_width,	base_points[3].y*v_height, 0),	// 3	bottom
			new Vector3(base_points[3].x*v_insideWidth,		base_points[3].y*v_insideHeight, 0),		// 3
			new Vector3(base_points[0].x*v_width, 	base_points[0].y*v_height, 0), 	// 0
			new Vector3(base_points[0].x*v_insideWidth,		base_points[0].y*v_insideHeight , 0)			// 0
		};
		
		// Each pair of triangles joins two consecutive outer/inner pairs into one side of the
		// border, four sides in all.
		var indices = new List<int>{
			0, 2, 3,
			0, 3, 1,
			
			2, 4, 5,
			2, 5, 3,
			
			4, 6, 7,
			4, 7, 5,
			
			6, 8, 9,
			6, 9, 7
		};
		
		var uv = new List<Vector2>();
		var colors = new List<Color>();
		for(int i = 0; i < vertices.Count; i++)
		{
			colors.Add(color);
		}
		// The first outer and inner vertices take sprite uv[0] and uv[2]; every later outer vertex
		// takes uv[1] and every later inner one uv[3].
		uv.Add(sprite2D.uv[0]);
		uv.Add(sprite2D.uv[2]);
		uv.Add(sprite2D.uv[1]);
		uv.Add(sprite2D.uv[3]);
		
		uv.Add(sprite2D.uv[1]);
		uv.Add(sprite2D.uv[3]);
		
		uv.Add(sprite2D.uv[1]);
		uv.Add(sprite2D.uv[3]);
		
		uv.Add(sprite2D.uv[1]);
		uv.Add(sprite2D.uv[3]);
		
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.colors = colors.ToArray();
		mesh.triangles = indices.ToArray();
		// Cached so SetAlpha can rewrite the colours without reading them back from the mesh; it
		// stays null until BuildMesh runs, and setting alpha before then throws.
		this.colors = colors.ToArray();
	}

	void SetAlpha()
	{
		for (int i = 0; i < colors.Length; i++) 
		{
			colors [i] = color;
		}
		mesh.colors = colors;
	}
}
