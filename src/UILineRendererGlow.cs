/*
 * Draws a thick polyline through points with a glow, as an NGUI texture widget. The geometry and
 * mitring follow UILineRenderer, but each segment is split along its centre line into two quads.
 * Centre vertices are tinted and edge vertices take the widget colour, so colour blends from edge
 * to centre. The texture's lower half maps to the out side and its upper half to the in side.
 * ShowLine and ShowLineBlink drive visibility through alpha.
 */
using UnityEngine;
using System.Collections;

public class UILineRendererGlow : UITexture {

	public float centerY;
	public float lineWidth = 14.0f;
	[SerializeField]
	public Vector3[] points	= new Vector3[]
	{
		new Vector3(-400, 0, 0),
		new Vector3(0, 200, 0),
		new Vector3(400, 0, 0)
	};
	
	public override void MakePixelPerfect()
	{
	}
	
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = mainTexture;
		if (tex == null)
		{
			return;
		}
		if(points.Length <= 1)
		{
			return;
		}
		
		// The whole texture is used, so UVs run from 0 to 1.
		Rect v = new Rect(0f, 0f, 1f, 1f);
	

		int vert = 0;
		Vector3 prev_pos_out = Vector3.zero;
		Vector3 prev_pos_in = Vector3.zero;
		points[0].z = transform.localPosition.z;
		// Width is kept within 1 to 100; unlike UILineRenderer it is public here.
		lineWidth = Mathf.Clamp(lineWidth, 1.0f, 100.0f);
		for(int i = 1; i < points.Length; ++ i)
		{
			float line_width = lineWidth;
			
			points[i].z = transform.localPosition.z;
			Vector3 p1 = points[i-1];
			Vector3 p2 = points[i];
			Vector3 p3 = (i == points.Length - 1)?points[i]:points[i+1];
			p1.z = p2.z = p3.z = transform.localPosition.z;
			
			Vector3 pos1_out = p1 + RotateVector((p2 - p1).normalized * line_width*0.5f, -90.0f);
			Vector3 pos1_in = p1 + RotateVector((p2 - p1).normalized * line_width*0.5f, 90.0f);
			
			Vector3 pos2_in = p2 + RotateVector((p2 - p1).normalized * line_width*0.5f, 90.0f);
			Vector3 pos2_out = p2 + RotateVector((p2 - p1).normalized * line_width*0.5f, -90.0f);
			
			Vector3 pos3_out = p2 + RotateVector((p3 - p2).normalized * line_width*0.5f, -90.0f);
			Vector3 pos3_in = p2 + RotateVector((p3 - p2).normalized * line_width*0.5f, 90.0f);
			
			
			Vector3 pos4_in = p3 + RotateVector((p3 - p2).normalized * line_width*0.5f, 90.0f);
			Vector3 pos4_out = p3 + RotateVector((p3 - p2).normalized * line_width*0.5f, -90.0f);
			
			if(p3 != p2)
			{
				pos2_in = GetCrossPoint(pos1_in, pos2_in, pos3_in, pos4_in);
				pos2_out = GetCrossPoint(pos1_out, pos2_out, pos3_out, pos4_out);
			}
			
			// Eight vertices per segment: first the out half, from the out edge to the centre line
			// p1 to p2, then the in half, from the centre line to the in edge.
			if(vert==0)
			{
			verts.Add(pos1_out);
			verts.Add(p1);
			verts.Add(p2);
			verts.Add(pos2_out);
				
			verts.Add(p1);
			verts.Add(pos1_in);
			verts.Add(pos2_in);
			verts.Add(p2);
			}
			else
			{
				verts.Add(prev_pos_out);
				verts.Add(p1);
				verts.Add(p2);
				verts.Add(pos2_out);
				
				verts.Add(p1);
				verts.Add(prev_pos_in);
				verts.Add(pos2_in);
				verts.Add(p2);
			}
			
			prev_pos_out = pos2_out;
			prev_pos_in = pos2_in;
			
			// Tint for the centre-line vertices; the edge vertices take the widget colour, so the
			// quads shade between the two.
			Color c = new Color(1.0f, 0.8f, 0.8f);
			cols.Add(color);
			cols.Add(c);
			cols.Add(c);
			cols.Add(color);
			
			cols.Add(c);
			cols.Add(color);
			cols.Add(color);
			cols.Add(c);
			
			vert += 2;
			
			// Each segment gets an equal slice of the texture's width, whatever its length.
			float start_x = v.xMin + (i-1) * v.width / (points.Length-1);
			float end_x = v.xMin + i * v.width / (points.Length-1);
			
			uvs.Add(new Vector2(start_x, v.yMin));
			// v is 0.5 on the centre line, 0 on the out edge and 1 on the in edge.
			uvs.Add(new Vector2(start_x, 0.5f));
			uvs.Add(new Vector2(end_x, 0.5f));
			uvs.Add(new Vector2(end_x, v.yMin));
			
			uvs.Add(new Vector2(start_x, 0.5f));
			uvs.Add(new Vector2(start_x, v.yMax));
			uvs.Add(new Vector2(end_x, v.yMax));
			uvs.Add(new Vector2(end_x, 0.5f));
		}
	}
	
	/// <summary>
	/// Same counter-clockwise rotation by degrees as UILineRenderer.RotateVector.
	/// </summary>
	public static Vector3 RotateVector(Vector3 v, float angle)
	{
		Vector3 new_v = v;
		float rad = angle * Mathf.PI / 180;
		float sin = Mathf.Sin(rad);
		float cos = Mathf.Cos(rad);
		
		float ox = new_v.x;
		float oy = new_v.y;
		new_v.x = cos * ox - sin * oy;
		new_v.y = cos * oy + sin * ox;
		return new_v;
	}
	
	/// <summary>
	/// Lengthens both edges by 100 units at each end before intersecting, so the mitre point can
	/// lie past either edge's joint end.
	/// </summary>
	private Vector3 GetCrossPoint(Vector3 v1_1, Vector3 v1_2, Vector3 v2_1, Vector3 v2_2)
	{
		Vector3 p1 = v1_1 + (v1_1 - v1_2).normalized * 100.0f;
		Vector3 p2 = v1_2 + (v1_2 - v1_1).normalized * 100.0f;
		
		Vector3 p3 = v2_1 + (v2_1 - v2_2).normalized * 100.0f;
		Vector3 p4 = v2_2 + (v2_2 - v2_1).normalized * 100.0f;
		
		return getPointOfIntersection(p1, p2, p3, p4);
	}
	
	
	/// <summary>
	/// t1 runs along the first segment and t2 along the second; they cross inside both only when
	/// both lie in 0 to 1.
	/// </summary>
	private Vector3 getPointOfIntersection(Vector3 p1,Vector3 p2,Vector3 p3,Vector3 p4){ 
		float Vac=(p1.x-p2.x)*(p4.y-p3.y)-(p1.y-p2.y)*(p4.x-p3.x);
		float Vbc=(p1.x-p3.x)*(p4.y-p3.y)-(p1.y-p3.y)*(p4.x-p3.x);	
		float Vac2=(p1.x-p2.x)*(p1.y-p3.y)-(p1.y-p2.y)*(p1.x-p3.x);
		float t1=Vbc/Vac; 
		float t2=Vac2/Vac;
		//here is the intersaction 
		
		//There is solution only when t1 and t2 both are in the range of [0,1] 
		if(t1>=0 && t1<=1 && t2>=0 && t2<=1) 
		{ 
			float x=p1.x+t1*(p2.x-p1.x); 
			float y=p1.y+t1*(p2.y-p1.y); 
			return new Vector3(x,y,transform.localPosition.z); 
		} 
		else //the two line segments do not intersect 
		{ 
			// Gives back the first edge's end before lengthening, the unmitred corner.
			return p2 - (p2 - p1).normalized * 100.0f;
		} 
	} 

	/// <summary>
	/// Fades alpha to 1 over 0.2 seconds, then Show hides the line after time seconds.
	/// </summary>
	public void ShowLine(float time)
	{
		transform.localPosition = Vector3.zero;
		TweenAlpha.Begin(gameObject, 0.2f, 1.0f);
		StartCoroutine(Show(time));
	}
	
	IEnumerator Show(float time)
	{
		yield return new WaitForSeconds(time);
		alpha = 0.0f;
	}
	
	/// <summary>
	/// dy shifts the whole line vertically before blinking.
	/// </summary>
	public void ShowLineBlink(float time, int dy = 0)
	{
		transform.localPosition = new Vector3(0, dy, 0);
		StartCoroutine(ShowBlink(time));
	}
	
	/// <summary>
	/// Visible for 38 percent of time, hidden for 15, visible for 38, then hidden.
	/// </summary>
	IEnumerator ShowBlink(float time)
	{
		alpha = 1.0f;
		yield return new WaitForSeconds(time*0.38f);
		alpha = 0.0f;
		yield return new WaitForSeconds(time*0.15f);
		alpha = 1.0f;
		yield return new WaitForSeconds(time*0.38f);
		alpha = 0.0f;
	}
}
