// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// Colliders (circles, checked by Host each frame) and the rendering bits the scripts touch; nothing is drawn.
namespace UnityEngine
{
	public class Collider2D : Behaviour {}

	// radius in world units, centred on transform.position
	public class CircleCollider2D : Collider2D
	{
		[SerializeField] float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
	}

	public class SpriteRenderer : Component
	{
		[SerializeField] Color m_Color = Color.white;

		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;

		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	// keeps the arrays it is given; bounds and normals are not computed (nothing reads them)
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
		}

		public void RecalculateBounds() {}
		public void RecalculateNormals() {}
	}
}
