/*
 * Builds a ring-shaped arc mesh used as a progress indicator. SetVals turns curr/max into the
 * arc's sweep, Setup fills vertex, color and index arrays for a strip of inner and outer points,
 * and Draw copies them into the MeshFilter's mesh. Update repeats Setup and Draw every frame, so
 * changes to color or radii appear on the next frame.
 */
using UnityEngine;

public class CircleProgressor : MonoBehaviour
{
    public int m_orderInLayer = 0;

    public Color color = new Color(1, 1, 1, 1);
    
    public float MAX_DEGREES_TO_DRAW = 360;
    
    /// <summary>
    /// The sweep in degrees comes from SetVals. DEGREES_OFFSET is never assigned in this class, so
    /// the arc starts at 0 degrees, on the positive x axis.
    /// </summary>
    private float DEGREES_TO_DRAW;
    private float DEGREES_OFFSET;

    public float m_radius1 = 2;
    public float m_radius2 = 0.04f;
    
    private const int DOTS_COUNT = 40;
    private int m_vertCount;

    private Vector3[] vertices;
    private Vector3[] normals;
    private Color[] colors;
    private int[] indexes;

    void Awake()
    {
        SetVals(1,1);
        SetLayer("FX",13);
    }

    public void SetLayer(string layer, int order)
    {
        GetComponent<Renderer>().sortingLayerName = layer;
        GetComponent<Renderer>().sortingOrder = order;
    }

    public void SetVals(int curr, int max)
    {
        // The ratio is clamped to 0..1. For example, curr 3 and max 4 give 0.75, or 270 degrees
        // with the default 360 maximum.
        float v = (float) curr / (float) max;

        if (v < 0) v = 0;
        if (v > 1) v = 1;
        
        DEGREES_TO_DRAW = MAX_DEGREES_TO_DRAW * v;
        
        Setup();
        Draw();
    }

    void Update()
    {
        Setup();
        Draw();
    }

    void Draw()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.triangles = indexes;
    }

    void Setup()
    {
        // 40 dots, each with an inner and an outer vertex, give 80 vertices. One triangle per
        // vertex gives 240 indices.
        m_vertCount = DOTS_COUNT * 2;

        vertices = new Vector3[m_vertCount];
        colors = new Color[m_vertCount];
        normals = new Vector3[m_vertCount];
        indexes = new int[m_vertCount * 3];

        float deg = DEGREES_OFFSET;

        // Dividing by 39 puts the first and the 40th dot exactly at the start and end of the
        // sweep. A full 360 sweep steps about 9.23 degrees.
        float deg_step = DEGREES_TO_DRAW / (DOTS_COUNT - 1);
        
        for (int i = 0; i < m_vertCount; i += 2) {
            float cos_val = Mathf.Cos(deg / 180 * Mathf.PI);
            float sin_val = Mathf.Sin(deg / 180 * Mathf.PI);

            Vector3 v1 = new Vector3(cos_val * m_radius1, sin_val * m_radius1, 0);
            Vector3 v2 = new Vector3(cos_val * (m_radius1 + m_radius2), sin_val * (m_radius1 + m_radius2), 0);

            vertices[i] = v1;
            vertices[i + 1] = v2;
            colors[i] = color;
            colors[i + 1] = color;
            normals[i] = new Vector3();
            normals[i + 1] = new Vector3();

            deg += deg_step;
        }

        int curr_ind = 0;
        // Each vertex i starts the triangle (i, i+1, i+2). Even i swaps the first two so the
        // winding stays the same along the strip. At i 78 and 79 the indices clamp to 79, giving
        // zero-area triangles.
        for (int i = 0; i < m_vertCount; i++) {
            int i1 = i + 1;
            int i2 = i + 2;

            if (i1 >= m_vertCount)
                i1 = m_vertCount - 1;

            if (i2 >= m_vertCount)
                i2 = m_vertCount - 1;

            if (i % 2 > 0) {
                indexes[curr_ind] = i;
                indexes[curr_ind + 1] = i1;
                indexes[curr_ind + 2] = i2;
            } else {
                indexes[curr_ind + 1] = i;
                indexes[curr_ind] = i1;
                indexes[curr_ind + 2] = i2;
            }

            curr_ind += 3;
        }
    }

	public void SetBarColorMoreAmmo()
	{
		// The new color takes effect on the next Setup, from Update or SetVals.
		color = SimpleProgressor.myRed;
	}

	public void SetGreenBarColor()
	{
		color = SimpleProgressor.myGreen;
	}
}
