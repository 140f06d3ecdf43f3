using UnityEngine;

/// <summary>
/// A quad mesh centred on the object, like BloodMesh's, with its size set from code (MaskManager
/// sizes its mask quads to the game field).
/// </summary>
public class MeshQuad : MonoBehaviour
{
	private float m_width = 1;
	private float m_height = 1;
	private Mesh m_mesh;

	public void SetWidth(float w)
	{
		m_width = w;
		UpdateMesh();
	}

	public void SetHeight(float h)
	{
		m_height = h;
		UpdateMesh();
	}

	/// <summary>
	/// The mesh is made on the first call, which can come before Start.
	/// </summary>
	void UpdateMesh()
	{
		if (m_mesh == null)
		{
			m_mesh = new Mesh();
			gameObject.GetComponent<MeshFilter>().mesh = m_mesh;
		}

		float w = m_width / 2.0f;
		float h = m_height / 2.0f;

		m_mesh.Clear();
		// Bottom-left, top-left, top-right, bottom-right, as in BloodMesh.
		m_mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
		m_mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		m_mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		m_mesh.RecalculateBounds();
	}
}
