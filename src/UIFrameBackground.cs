/*
 * Draws a textured quad of width by height centered on its transform, using a mesh and an unlit
 * transparent material of its own that Awake creates. Init must run after Awake: it stores the
 * sprite and size, puts the sprite's texture on the material and calls BuildMesh, which fills the
 * mesh from base_points, the size and the sprite's UVs.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (MeshRenderer), typeof (MeshFilter))]
public class UIFrameBackground : MonoBehaviour
{
  public float width = 200f;
  public float height = 200f;
  private MeshFilter mf;
  private MeshRenderer mr;
  private Mesh mesh;
  public Sprite sprite2D;
  private Color[] colors;
  /// <summary>
  /// Unit-square corners in the order bottom-left, top-left, top-right, bottom-right; BuildMesh
  /// scales them, so 200 by 200 puts the corners at ±100.
  /// </summary>
  private Vector3[] base_points = new Vector3[4]
  {
    new Vector3(-0.5f, -0.5f, 0.0f),
    new Vector3(-0.5f, 0.5f, 0.0f),
    new Vector3(0.5f, 0.5f, 0.0f),
    new Vector3(0.5f, -0.5f, 0.0f)
  };

  private void Awake()
  {
    this.mf = this.GetComponent<MeshFilter>();
    this.mr = this.GetComponent<MeshRenderer>();
    this.mesh = new Mesh();
    this.mf.mesh = this.mesh;
    this.mr.sharedMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
    this.mr.sortingOrder = -13;
  }

  // The mesh and material belong to this background alone.
  private void OnDestroy()
  {
    UnityEngine.Object.Destroy(this.mr.sharedMaterial);
    UnityEngine.Object.Destroy(this.mesh);
  }

  public void Init(Vector2 size, Sprite sprite)
  {
    this.sprite2D = sprite;
    this.width = size.x;
    this.height = size.y;
    this.mr.sharedMaterial.mainTexture = this.sprite2D.texture;
    this.BuildMesh();
  }

  public void BuildMesh()
  {
    float width = this.width;
    float height = this.height;
    List<Vector3> vertices = new List<Vector3>()
    {
      new Vector3(this.base_points[0].x * width, this.base_points[0].y * height, 0.0f),
      new Vector3(this.base_points[1].x * width, this.base_points[1].y * height, 0.0f),
      new Vector3(this.base_points[2].x * width, this.base_points[2].y * height, 0.0f),
      new Vector3(this.base_points[3].x * width, this.base_points[3].y * height, 0.0f)
    };
    // The two triangles are clockwise when viewed along +z, so together they cover the quad.
    List<int> triangles = new List<int>() { 0, 1, 2, 0, 2, 3 };
    List<Vector2> uvs = new List<Vector2>();
    List<Color> vertexColors = new List<Color>();
    for (int index = 0; index < vertices.Count; ++index)
      vertexColors.Add(Color.white);
    // Sprite UVs 0, 2, 1 and 3 go to the corners in base_points order, so the sprite needs at
    // least four UVs.
    uvs.Add(this.sprite2D.uv[0]);
    uvs.Add(this.sprite2D.uv[2]);
    uvs.Add(this.sprite2D.uv[1]);
    uvs.Add(this.sprite2D.uv[3]);
    // Vertices are set before triangles because Unity checks the triangle indices against the
    // current vertex count.
    this.mesh.vertices = vertices.ToArray();
    this.mesh.uv = uvs.ToArray();
    this.mesh.colors = vertexColors.ToArray();
    this.mesh.triangles = triangles.ToArray();
    this.colors = vertexColors.ToArray();
  }
}
