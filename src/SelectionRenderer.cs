/*
 * Draws a rectangular frame as a mesh of eight vertices. The even vertices are the outer corners
 * of an m_sizeX by m_sizeY rectangle, and the odd ones are corners inset by m_offset. Every frame,
 * Update rebuilds the arrays in Setup and writes them into the MeshFilter's mesh in Draw, so
 * changes to color or size show on the next frame. Start hides the object and puts it on the FX
 * sorting layer, and Update does not run until it is activated again.
 */
using UnityEngine;

public class SelectionRenderer : MonoBehaviour {

    public Color color = new Color(1, 1, 1, 1);
    public float m_sizeX = 1;
    public float m_sizeY = 1;
    private float m_offset = 0.04f;
    private const int DOTS_COUNT = 8;
    private int m_vertCount;

    private Renderer m_renderer;
	
	void Start()
    {
        gameObject.SetActive(false);
        m_renderer = GetComponent<Renderer>();
        m_renderer.sortingOrder = 5;
        m_renderer.sortingLayerName = "FX";
    }

    Vector3[] vertices;
    Vector3[] normals;
    Color[] colors;
    int[] indexes;
	
	void Update ()
    {
        Setup();
        Draw();
    }

    private void Draw()
    {
        Mesh mesh = GetComponent(typeof(MeshFilter)).GetComponent<MeshFilter>().mesh;
        mesh.Clear();
        mesh.vertices   = vertices;
        mesh.colors     = colors;
        mesh.triangles  = indexes;
    }

    private void Setup()
    {
        vertices    = new Vector3 [DOTS_COUNT];
        colors      = new Color[DOTS_COUNT];
        indexes     = new  int[DOTS_COUNT * 3];

        vertices[0] = new Vector3(0, 0);
        vertices[1] = new Vector3(m_offset, m_offset);

        vertices[2] = new Vector3(m_sizeX, 0);
        vertices[3] = new Vector3(m_sizeX - m_offset, m_offset);

        vertices[4] = new Vector3(m_sizeX, m_sizeY);
        vertices[5] = new Vector3(m_sizeX - m_offset, m_sizeY - m_offset);

        vertices[6] = new Vector3(0, m_sizeY);
        vertices[7] = new Vector3(m_offset, m_sizeY - m_offset);

        int id = 0;

        for (int i = 0; i < DOTS_COUNT; ++i)
        {
            colors[i] = color;

            int i1 = i + 1;
            int i2 = i + 2;

            // An index of 8 wraps to vertex 0. For example, i = 6 gives the triangle 6, 7, 0.
            if(i1==8)
            {
                i1 = 0;
            }

            if(i2==8)
            {
                i2 = 0;
            }
            
            // Odd-numbered triangles swap their last two indices so that all triangles share the
            // same clockwise winding. For example, i = 1 gives 1, 3, 2.
            if(i % 2 > 0)
            {
                indexes[id] = i;
                indexes[id + 1] = i2;
                indexes[id + 2] = i1;
            }
            else
            {
                indexes[id] = i;
                indexes[id + 1] = i1;
                indexes[id + 2] = i2;
            }

            id += 3;
        }
    }
}
