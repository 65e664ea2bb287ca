using System.Collections.Generic;
using UnityEngine;

/*
 * https://forum.unity.com/threads/generic-line-renderer-mesh-script.308800/
 * 
 * Version 1.1
 * 
 * +------------+      +------------+
 * |            |      |            |
 * |            |      |            |
 * ut    out    1----v2--           |
 * |   /  |     |    |   \          |
 * P1 /___|_____| P2___v3__\  P3     |
 * |  in  |     |          |        |
 * |      |     |          |        |
 * +------------+      +------------+
 * 
 * We want the path between P1->P2->P3 to be made up of entirely parallel lines
 * Basically your "perfect" extrusion path.
 * 
 * The problem is that each point is at the center of the extrusion so if you extrude "out" and "in" lines
 * Where they meet at the corner there will be a gap
 * because both v2 and v3 are at the same point (ut)
 * 
 * There are a couple of solutions. Calculate where v2 and v3 should be.
 * But this is a corner so it could get pretty complicated.
 * 
 * Simply have the point used for drawing toggle between one of two points.
 * if v2 was the point in the middle of out and in, then if we use v3 (the one in the middle of in and out from P3)
 * to draw with instead of v2
 * Then the lines connect and the corner has pleasant, no gap drawn.
 * 
 * There are still holes though, where you still have the 4 points with the original sharp angle.
 * The only solution to this that I have been able to come up with it to calculate where each of them should be,
 * but it is very time consuming, both to calculate (would happen every time points got changed)
 * and to perform in game.
 * 
 */
public class PathRendererScript : MonoBehaviour {

	// added because Z fighitng is fighting back
	private const float k_zFightingBodge = 0.001f;

	// Accessible:
	public List<Vector3> m_points = new List<Vector3>();
	public float m_width = 10;
	/// <summary>
	/// Starts dirty so the first Update builds the mesh.
	/// </summary>
	private bool m_isDirty = true;

	// Y pulled in with inspector (but it's rarely used)
	public MeshFilter m_meshFilter;

	// not public
	private Mesh m_mesh;

	// set at Allocation real time
	private int m_numQuads;
	private int m_numVerts;
	private int m_numTriIndices;
	private int m_numJQQuads;
	private int m_numJQVerts;
	private int m_numJQTriIndices;
	private Vector3[] m_verts;
	private int[] m_triIndices;
	private Vector2[] m_uvs;

	// Use this for initialization
	void Start () 
	{
		// Replaces any inspector-assigned filter with the one on this object.
		m_meshFilter = GetComponent<MeshFilter>();
		m_mesh = new Mesh();
		m_meshFilter.mesh = m_mesh;
	}

	/// <summary>
	/// Stores a copy, so later edits to the caller's list do not change the path. The mesh rebuilds
	/// on the next Update.
	/// </summary>
	public void SetPoints(List<Vector3> points)
	{
		m_points.Clear();
		m_points = new List<Vector3>(points);

		m_isDirty = true;

	}

	void TestPokePoints()
	{
		m_points.Add (new Vector3 (0, 0, 0));
		m_points.Add (new Vector3 (1, 1, 5));
		m_points.Add (new Vector3 (4, 1, 7));
		m_points.Add (new Vector3 (6, 0, 9));
		m_points.Add (new Vector3 (6, 0, 9.5f));
		m_points.Add (new Vector3 (5.5f, 0, 10.5f));
		m_isDirty = true;
	}

	void TestPokePoints2()
	{
		m_points.Add (new Vector3 (0, 0, 0));
		m_points.Add (new Vector3 (1, 0, 5));
		m_points.Add (new Vector3 (4, 0, 7));
		m_isDirty = true;
	}

	void DoAllocations()
	{
		// Example: 4 points give 3 segment quads (12 verts, 18 indices) plus 4 joint quads (16
		// verts, 24 indices), so 28 verts and 42 indices in all.
		m_numQuads = m_points.Count - 1;
		m_numVerts = m_numQuads * 4;
		m_numTriIndices = m_numQuads * 6;

		m_numJQQuads = m_points.Count;
		m_numJQVerts = m_numJQQuads * 4;
		m_numJQTriIndices = m_numJQQuads * 6;


		m_verts = new Vector3[m_numVerts+m_numJQVerts];
		m_triIndices = new int[m_numTriIndices+m_numJQTriIndices];
		m_uvs = new Vector2[m_numVerts+m_numJQVerts];
	}
		
	/// <summary>
	/// Each segment is extruded sideways by m_width in the XZ plane, so its full width is
	/// 2*m_width. Verts 0,1 are at p1 and 2,3 are at p2, left side first.
	/// </summary>
	void ComputeVertexPositions()
	{
		int vertIndexer = 0;
		for(int i = 0; i < m_numQuads; i++)
		{
			Vector3 p1 = m_points[i];
			Vector3 p2 = m_points[i + 1];

			Vector3 rightVector = CalculateFlattenedRightVector(p1, p2);

			rightVector *= m_width;

			m_verts[vertIndexer++] = p1 - rightVector;
			m_verts[vertIndexer++] = p1 + rightVector;
			m_verts[vertIndexer++] = p2 - rightVector;
			m_verts[vertIndexer++] = p2 + rightVector;
		}
	}
	/// <summary>
	/// Two triangles per quad, 0-2-1 and 2-3-1; this winding decides which side faces up.
	/// </summary>
	void ComputeTriangleIndices()
	{
		for(int i=0; i<m_numQuads; i++)
		{
			int index = i * 6;
			m_triIndices[index] = 4 * i;
			m_triIndices[index+1] = 4 * i + 2;
			m_triIndices[index+2] = 4 * i + 1;
			m_triIndices[index+3] = 4 * i + 2;
			m_triIndices[index+4] = 4 * i + 3;
			m_triIndices[index+5] = 4 * i + 1;
		}
	}
	void ComputeVertexUVs()
	{
		for(int i = 0; i < m_numQuads; i++)
		{
			// v stays at 0.5, so segments sample a single line across the middle of the texture.
			m_uvs[i * 4] = new Vector2(0, 0.5f);
			m_uvs[i * 4 + 1] = new Vector2(1f, 0.5f);
			m_uvs[i * 4 + 2] = new Vector2(0, 0.5f);
			m_uvs[i * 4 + 3] = new Vector2(1f, 0.5f);
		}
	}

	void ComputeJQVertexPositions()
	{
		// Joint verts follow all segment verts, so their base index is m_numQuads*4.
		int vertIndexer = m_numQuads*4;
		Vector3 rightVector = new Vector3();
		for(int i = 0; i < m_numJQQuads; i++)
		{
			Vector3 p1 = m_points[i];
			rightVector.x = -m_width;
			// Each joint is an axis-aligned square of side 2*m_width centred on its point, lifted
			// by k_zFightingBodge so it sits just above the segments it overlaps.
			rightVector.y = k_zFightingBodge;
			rightVector.z = -m_width;
			m_verts[vertIndexer++] = p1 + rightVector;

			rightVector.x = m_width;
			rightVector.y = k_zFightingBodge;
			rightVector.z = -m_width;
			m_verts[vertIndexer++] = p1 + rightVector;

			rightVector.x = -m_width;
			rightVector.y = k_zFightingBodge;
			rightVector.z = m_width;
			m_verts[vertIndexer++] = p1 + rightVector;

			rightVector.x = m_width;
			rightVector.y = k_zFightingBodge;
			rightVector.z = m_width;
			m_verts[vertIndexer++] = p1 + rightVector;
		}
	}

		
	// this base similar to existing CTI - they are interleaved
	void ComputeJQTriangleIndices()
	{
		// Continues from m_numQuads, so triangle slots and vertex indices follow straight on from
		// the segment quads.
		for(int i=m_numQuads; i<m_numQuads+m_numJQQuads; i++)
		{
			int index = i * 6;
			m_triIndices[index] = 4 * i;
			m_triIndices[index+1] = 4 * i + 2;
			m_triIndices[index+2] = 4 * i + 1;
			m_triIndices[index+3] = 4 * i + 2;
			m_triIndices[index+4] = 4 * i + 3;
			m_triIndices[index+5] = 4 * i + 1;
		}
	}

	void ComputeJQVertexUVs()
	{
		// Same as existing CVUV except adjusted for a different index base and different UV (only to fill in otherwise blank 0,0 UVs)
		for(int i = m_numQuads; i < m_numQuads+m_numJQQuads; i++)
		{
			m_uvs[i * 4] = new Vector2(0, 0f);
			m_uvs[i * 4 + 1] = new Vector2(1f, 0f);
			m_uvs[i * 4 + 2] = new Vector2(0, 1f);
			m_uvs[i * 4 + 3] = new Vector2(1f, 1f);
		}
	}
	
	void AssignArraysToMesh()
	{
		m_mesh.vertices = m_verts;
		m_mesh.triangles = m_triIndices;
		m_mesh.uv = m_uvs;
	}
	
	void Update()
	{
		if(m_isDirty == true)
		{
			Refresh ();
			m_isDirty = false;
		}
	}	
	/// <summary>
	/// The mesh is cleared first, so fewer than two points leaves it empty rather than holding
	/// stale geometry.
	/// </summary>
	void Refresh()
	{
		m_mesh.Clear();
		if(m_points.Count < 2)
		{
			return;
		}
		DoAllocations();
		ComputeVertexPositions ();
		ComputeTriangleIndices ();
		ComputeVertexUVs ();

		ComputeJQVertexPositions ();
		ComputeJQTriangleIndices ();
		ComputeJQVertexUVs ();

		AssignArraysToMesh ();

		// Bounds are recalculated after assignment so culling sees the new extent.
		m_mesh.RecalculateBounds ();
		m_mesh.RecalculateNormals ();


	}
	Vector3 CalculateFlattenedRightVector(Vector3 startPos, Vector3 endPos)
	{
		Vector3 dir = endPos - startPos;	
		dir.y = 0.0f; // eradicate vertical slope information so that the resulting 
		dir.Normalize ();
		// Rotates the flattened direction 90 degrees about y; dir (1,0,0) gives (0,0,-1). If both
		// points share x and z the vector is zero and the quad collapses.
		Vector3 rightVector = new Vector3 (dir.z, dir.y, -dir.x);
		return rightVector;
	}
}
