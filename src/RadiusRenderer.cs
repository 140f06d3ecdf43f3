/*
 * Each frame, while m_radius1 is positive, rebuilds a thin flat ring or arc mesh in the XY plane
 * and writes it into this object's MeshFilter. Setup places paired inner and outer vertices at
 * m_radius1 and m_radius1 + m_radius2, then joins consecutive vertices into triangles. Draw then
 * replaces the mesh contents with those arrays. SetDegreToDraw changes the arc span, which Setup
 * picks up on the next rebuild.
 */
using UnityEngine;

/// <summary>
/// Script for drawing arc and updating it dynamicaly
/// </summary>
public class RadiusRenderer : MonoBehaviour {

    public Color color = new Color(1, 1, 1, 1);
    private float DEGREES_TO_DRAW = 360.0f;
    private const int DOTS_COUNT = 50;
    private float DEGREES_OFFSET;
    public float m_radius1 = 2.0f;
    private float m_radius2 = 0.04f;

    private int m_vertCount;
    private Vector3[] vertices;
    private Vector3[] normals;
    private Color[] colors;
    private int[] indexes;

    // Use this for initialization
    void Start()
    {
        
	}

    // Update is called once per frame
    void Update()
    {
        // A zero or negative radius skips the rebuild, so the last drawn mesh stays as it was.
        if (m_radius1 <= 0)
            return;
        Setup();
        Draw();
    }

    void Draw()
    {
        Mesh m = GetComponent<MeshFilter>().mesh;
        m.Clear();

        m.vertices = vertices;
        m.colors = colors;

        m.triangles = indexes;
    }

    void Setup()
    {
        // 100 vertices make 50 inner/outer pairs, one per DOTS_COUNT step.
        m_vertCount = 100;

        vertices = new Vector3[m_vertCount];
        colors = new Color[m_vertCount];
        normals = new Vector3[m_vertCount];
        // Each vertex starts one triangle, so three indices per vertex.
        indexes = new int[m_vertCount * 3];


        float slice = this.DEGREES_OFFSET;
        // Degrees between pairs; at 360 this is 7.2, so pairs sit at 0 to 352.8, and at 180 it is
        // 3.6, ending at 176.4.
        float slice2 = (DEGREES_TO_DRAW) / DOTS_COUNT;
        for (int i = 0; i < m_vertCount; i += 2)
        {
            float x = Mathf.Cos(slice / 180 * Mathf.PI);
            float y = Mathf.Sin(slice / 180 * Mathf.PI);
            Vector3 p1 = new Vector3(x * m_radius1,
                                        y * m_radius1,
                                        0.0f);
            Vector3 p2 = new Vector3(x * (m_radius1 + m_radius2),
                                        y * (m_radius1 + m_radius2),
                                        0.0f);

            vertices[i] = (p1);
            vertices[i + 1] = (p2);
            colors[i] = color;
            colors[i + 1] = color;
            normals[i] = new Vector3();
            normals[i + 1] = new Vector3();

            slice += slice2;
        }

        int y1 = 0;
        for (int i = 0; i < m_vertCount; i++)
        {
            int b = i + 1;
            int c = i + 2;

            // Indices wrap to the start, so the last triangles join the end back to the first pair;
            // under 360 they collapse to a point instead, leaving the arc open.
            if (c >= m_vertCount && DEGREES_TO_DRAW < 360.0f)
                b = c = i;
            // For example, at i = 99, b goes from 100 to 0 and c from 101 to 1.
            if (b >= m_vertCount)
                b -= m_vertCount;
            if (c >= m_vertCount)
                c -= m_vertCount;

            // Swapping the first two indices on even i gives every triangle in the strip the same
            // winding.
            if (i % 2 > 0)
            {
                indexes[y1] = i;
                indexes[y1 + 1] = b;
                indexes[y1 + 2] = c;
            }
            else
            {
                indexes[y1 + 1] = i;
                indexes[y1] = b;
                indexes[y1 + 2] = c;
            }
            y1 += 3;
        }
    }

    //val from 0 to 360
    public void SetDegreToDraw(float _val)
    {
        if (_val < 0.0f)
            _val = 0.0f;
        if (_val > 360.0f)
            _val = 360.0f;

        DEGREES_TO_DRAW = _val;
    }
}
