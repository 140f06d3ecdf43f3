/*
 * Animates a square pool of water as a 2D mesh. With the default 3-degree spacing it has 120
 * outline vertices, each pushed outward from a center vertex by a scrolling wave profile, and two
 * band-shaped border meshes follow that edge. Start builds the geometry once, in a fixed order:
 * vertex count and fan triangles, then the rounded square outline, then the random wave profile,
 * then the initial borders. Each Update refreshes the borders from the outline as it stood, then
 * advances and applies the waves, scrolls the texture and toggles the parent pool's lighting
 * effect. Trigger callbacks pass ragdoll parts and tesla rays to the parent WaterPool, which also
 * sets the blood tint through SetBlood.
 */
using UnityEngine;
using System;  
using System.Collections.Generic;

public class Water : MonoBehaviour
{
    /// <summary>
    /// Tesla rays overlapping the water trigger. They are added on enter, removed on exit and
    /// scanned by UpdateTesla every frame.
    /// </summary>
    List<TeslaRay> m_arrTesla = new List<TeslaRay>();

    Mesh m_mesh;
    Mesh m_borderMesh;
    Mesh m_borderMesh2;

    WaterPool m_waterPool;

    Material m_waterMaterial;
    Material m_borderMaterial1;
    Material m_borderMaterial2;

    Game m_game;

    /// <summary>
    /// Sets the vertex count in CreateCirle: floor(360 / 3) gives 120 outline vertices plus one
    /// center vertex.
    /// </summary>
    float m_degreBetweenVetrex = 3;
    /// <summary>
    /// Distance along the unrolled outline between neighbouring vertices: 4 * 3 / 120 = 0.1 with
    /// the defaults.
    /// </summary>
    float m_step;
    float m_cornerOffset = 0.3f;

    /// <summary>
    /// Current, wave-deformed outline. The last element is the center vertex, and every direction
    /// and wave offset is measured from it.
    /// </summary>
    Vector3[] m_quadVert;
    /// <summary>
    /// Undeformed outline captured at the end of CreateQuad, which MoveWavesNew uses as its
    /// reference shape.
    /// </summary>
    Vector3[] m_quadVertStatic;

    //circle
    int m_vertexCoint;
    Vector3[] m_vertices;
    int[] m_triangles;
    Vector2[] m_uv;
    Color[] m_colors;
    /// <summary>
    /// Its Length (vertex count + 1) bounds the copy loops in Start and SmoothQuad.
    /// </summary>
    Vector3[] m_circleVert;

    //Water
    float[] m_wavesLenght;
    /// <summary>
    /// Fraction from 0 to 1 of the way each vertex has moved from one wave sample to the next.
    /// Reaching 1 resets it to 0 and advances m_indexOffset by one.
    /// </summary>
    float m_currentLerpOffset;
    /// <summary>
    /// Number of samples the wave profile has scrolled along the outline, wrapped into
    /// 0..m_wavesLenght.Length - 1.
    /// </summary>
    int m_indexOffset;
    float m_size = 3;
    float m_waveMin = 0.7f;
    float m_waveMax = 1;
    float m_waveCount = 11;
    /// <summary>
    /// Unit directions and lengths from the center to each static outline vertex, cached on the
    /// first MoveWavesNew call.
    /// </summary>
    Vector3[] m_staticVertDist;
    float[] m_staticDistLen;
    /// <summary>
    /// Scratch vector shared by MoveWavesNew and UpdateBorderMesh. Its value means nothing between
    /// calls.
    /// </summary>
    Vector3 m_dist = new Vector3();
    List<float> m_nextWave = new List<float>(10);

    //border
    Vector3[] m_borderDist;
    /// <summary>
    /// Direction and length cache for the borders, filled by the first UpdateBorderMesh call of
    /// either border.
    /// </summary>
    float[] m_borderLen;
    /// <summary>
    /// Vertex buffer reused by both borders. Slots 2i and 2i + 1 hold the two edges of the band at
    /// outline vertex i, and each call refills it before assigning it to a mesh.
    /// </summary>
    Vector3[] m_borderVertices;
    int[] m_borderTriangles;
    Vector2[] m_borderUV;
    /// <summary>
    /// Scales the center-to-vertex distance for border 1's second edge, before the wave value is
    /// added.
    /// </summary>
    float m_borderWidth = 0.9f;
    /// <summary>
    /// Scale for border 2: at 1.015 its second edge sits just beyond the animated outline.
    /// </summary>
    float m_borderWidth2 = 1.015f;

    [Range(0, 1)]
    [SerializeField]
    float m_speed = 1;
    [SerializeField]
    [Range(0, 1)]
    float m_waterSpeed = 0.1f;

    Vector2 m_textureOffste = new Vector2(0, 0);

    

    void Start()
    {
        // The water draws at order 500 on the FX layer and the first border at 501, so that border
        // renders over it.
        gameObject.GetComponent<Renderer>().sortingOrder = 500;
        gameObject.GetComponent<Renderer>().sortingLayerName = "FX";
        // The water uses the shared material, so offset and blood changes reach every renderer
        // sharing it. The borders use per-renderer material instances.
        m_waterMaterial = GetComponent<MeshRenderer>().sharedMaterial;
        m_borderMaterial1 = transform.Find("waterBorder").gameObject.GetComponent<MeshRenderer>().material;
        m_borderMaterial2 = transform.Find("waterBorder2").gameObject.GetComponent<MeshRenderer>().material;

        m_mesh = gameObject.GetComponent<MeshFilter>().mesh;
        m_borderMesh = transform.Find("waterBorder").gameObject.GetComponent<MeshFilter>().mesh;
        transform.Find("waterBorder").gameObject.GetComponent<Renderer>().sortingOrder = 501;
        transform.Find("waterBorder").gameObject.GetComponent<Renderer>().sortingLayerName = "FX";
        m_borderMesh2 = transform.Find("waterBorder2").gameObject.GetComponent<MeshFilter>().mesh;

        // The parent must carry a WaterPool: the triggers and UpdateTesla call into it.
        m_waterPool = transform.parent.gameObject.GetComponent<WaterPool>();

        m_game = GameObject.Find("Game").GetComponent<Game>();

        // Order matters. CreateCirle sets m_vertexCoint and allocates the arrays CreateQuad fills,
        // and CreateWave sizes its profile from m_vertices.
        CreateCirle();
        CreateQuad();
        CreateWave();
        // Five passes of five-point averaging spread each of the 11 random spikes into a smooth
        // bump.
        Smooth(5);

        // Copies every outline vertex, including the center at the last index, into the mesh
        // buffer.
        for (int i = 0; i < m_circleVert.Length; i++)
        {
            m_vertices[i] = m_quadVert[i];
        }

        m_mesh.vertices = m_vertices;
        m_mesh.triangles = m_triangles;
        m_mesh.uv = m_uv;

        // Built last because the borders read the outline, UVs and wave profile created above.
        SetBorderMesh(1);
        SetBorderMesh(2);
    }

    void Update()
    {
        // Borders refresh before MoveWavesNew, so they follow the previous frame's outline. On the
        // first frame the border cache is therefore taken from the undeformed outline.
        UpdateBorderMesh(1);
        UpdateBorderMesh(2);
        MoveWavesNew();
        UpdateWaterTextureOffset();
        UpdateTesla();
    }

    #region Water

    /// <summary>
    /// Lays the outline on a square of side m_size by unrolling a line of length 4 * m_size. Each
    /// point starts at x = step * i on the top edge, then points past each corner fold onto the
    /// right, bottom and left edges. Example with defaults: i = 45 gives x = 4.5, which lies in (3,
    /// 6], so it becomes (3, -1.5) on the right edge with uv (1, 0.5).
    /// </summary>
    void CreateQuad()
    {
        m_quadVert = new Vector3[m_vertexCoint + 1];
        m_quadVertStatic = new Vector3[m_vertexCoint + 1];
        m_step = (m_size * 4) / m_vertexCoint;
        #region create Static quad
        for (int i = 0; i < m_quadVert.Length; i++)
        {
            m_quadVert[i].x = m_step * i;
            m_quadVert[i].y = 0;
            // UV x runs 0..1 across the top edge. The branches below overwrite the UVs of points
            // folded onto other edges.
            m_uv[i] = new Vector2(m_quadVert[i].x / m_size, 0);
        }

        // Stops before the last slot, which becomes the center below.
        for (int i = 0; i < m_quadVert.Length - 1; i++)
        {
            if (m_quadVert[i].x > m_size && m_quadVert[i].x <= m_size * 2)
            {
                m_quadVert[i].y -= m_quadVert[i].x - m_size;
                m_quadVert[i].x = m_size;
                m_uv[i] = new Vector2(1, -m_quadVert[i].y / m_size);
            }
            else if (m_quadVert[i].x > m_size * 2 && m_quadVert[i].x <= m_size * 3)
            {
                m_quadVert[i].y -= m_size;
                m_quadVert[i].x = m_size - (m_quadVert[i].x - m_size * 2);
                m_uv[i] = new Vector2(m_quadVert[i].x / m_size, 1);
            }
            else if (m_quadVert[i].x > m_size * 3)
            {
                m_quadVert[i].y -= m_size - (m_quadVert[i].x - m_size * 3);
                m_quadVert[i].x = 0;
                m_uv[i] = new Vector2(0, -m_quadVert[i].y / m_size);
            }
        }

        m_quadVert[m_vertexCoint] = new Vector3(m_size / 2, -m_size / 2);
        m_uv[m_vertexCoint] = new Vector3(0.5f, 0.5f);
        // Rounds the corners before the outline is shifted and captured as the static reference.
        SmoothQuad();
        for (int i = 0; i < m_quadVert.Length; i++)
        {
            // Moves the square from y in [-3, 0] to [0, 3], putting the center at (1.5, 1.5).
            m_quadVert[i].y += m_size;
            m_quadVertStatic[i] = m_quadVert[i];
        }
        #endregion
    }

    /// <summary>
    /// Sets the vertex count and builds a triangle fan around the center at index n. Triangle i is
    /// ((i + 1) % n, n, i), so with n = 120 the last one, (0, 120, 119), closes the fan back to
    /// vertex 0.
    /// </summary>
    void CreateCirle()
    {
        m_vertexCoint = Mathf.FloorToInt(360 / m_degreBetweenVetrex);

        m_vertices = new Vector3[m_vertexCoint + 1];
        m_circleVert = new Vector3[m_vertexCoint + 1];
        m_triangles = new int[m_vertexCoint * 3];

        m_colors = new Color[m_vertices.Length];
        m_uv = new Vector2[m_vertices.Length];

        m_colors[m_colors.Length - 1] = Color.red;
        m_uv[m_uv.Length - 1] = new Vector2(0.5f, 0.5f);
        float x, y;
        float degre = 60;

        for (int i = 0; i < m_vertexCoint; i++)
        {
            x = Mathf.Cos(i * 2 * Mathf.PI / m_vertexCoint);
            y = Mathf.Sin(i * 2 * Mathf.PI / m_vertexCoint);

            Vector3 pos = new Vector3(x * 1 / 2, y * 1 / 2, 0);

            m_circleVert[i] = pos;
            degre += m_degreBetweenVetrex;
        }

        for (int i = 0; i < m_vertexCoint; i++)
        {
            m_triangles[i * 3] = (i + 1) % m_vertexCoint;
            m_triangles[i * 3 + 1] = m_vertexCoint;
            m_triangles[i * 3 + 2] = (i);
        }
    }

    /// <summary>
    /// Smooths the closed outline without a seam. temp holds the 120 outline points followed by the
    /// first 30 again (150 entries), and five averaging passes run over entries 2..146. On straight
    /// edges the average leaves points in place, so only the corners round off.
    /// </summary>
    void SmoothQuad()
    {
        Vector3[] temp = new Vector3[m_vertexCoint + m_vertexCoint / 4];

        for (int i = 0; i < temp.Length; i++)
        {
            int index = i;
            if (index >= m_quadVert.Length - 1)
            {
                index -= m_quadVert.Length - 1;
            }
            temp[i] = m_quadVert[index];
        }

        for (int y = 0; y < 5; y++)
        {
            for (int x = 2; x < temp.Length - 3; x++)
            {
                temp[x] = (temp[x - 2] + temp[x - 1] + temp[x] + temp[x + 1] + temp[x + 2]) / 5;
            }
        }

        // Points 0..14 (121 / 8 = 15) come from the wrapped copy at temp[120..134], which was
        // averaged with neighbours on both sides. The rest come from the first copy, and the
        // center is not touched.
        for (int i = 0; i < m_circleVert.Length / 8; i++)
        {
            m_quadVert[i] = temp[m_vertices.Length - 1 + i];
        }

        for (int i = m_circleVert.Length / 8; i < m_circleVert.Length - 1; i++)
        {
            m_quadVert[i] = temp[i];
        }
    }

    /// <summary>
    /// In-place five-point moving average over the wave profile, repeated _iteration times. Updated
    /// values feed the following averages within the same pass, and the first two and last three
    /// samples are never rewritten.
    /// </summary>
    void Smooth(int _iteration)
    {
        for (int y = 0; y < _iteration; y++)
        {
            for (int x = 2; x < m_wavesLenght.Length - 3; x++)
            {
                m_wavesLenght[x] = (m_wavesLenght[x - 2] + m_wavesLenght[x - 1] + m_wavesLenght[x] + m_wavesLenght[x + 1] + m_wavesLenght[x + 2]) / 5;
            }
        }
    }

    /// <summary>
    /// One wave sample per outline vertex, all starting at 0. Spikes land at 10, 20, ..., 110, each
    /// between m_waveMin and m_waveMax, so 11 spikes fit inside the 120 samples.
    /// </summary>
    void CreateWave()
    {
        m_wavesLenght = new float[m_vertices.Length - 1];

        for (int i = 0; i < m_waveCount; i++)
        {
            float offset = 0; 
            float randVal = UnityEngine.Random.Range(m_waveMin, m_waveMax);
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
            }
            m_wavesLenght[10 + 10 * i] = randVal;
        }
    }

    /// <summary>
    /// Places outline vertex i at center + dir_i * (staticLen_i + wave). The wave value is
    /// interpolated between samples i - m_indexOffset and i - 1 - m_indexOffset. As the lerp
    /// reaches 1, vertex i arrives at the second sample, which the offset increment then makes its
    /// new start, so the profile glides toward higher indices without jumps.
    /// </summary>
    void MoveWavesNew()
    {
        bool needCalculate = false;
        // The first call allocates the caches, and this pass fills them from the static outline.
        if (m_staticDistLen == null)
        {
            m_staticVertDist = new Vector3[m_quadVertStatic.Length];
            m_staticDistLen = new float[m_quadVertStatic.Length];
            needCalculate = true;
        }

        if (m_speed > 0)
        {
            m_currentLerpOffset += m_speed * m_game.m_timeSpeed;
            if (m_currentLerpOffset >= 1)
            {
                m_currentLerpOffset = 0;
                m_indexOffset++;
            }

            if (m_indexOffset % 10 == 0)
            {
            }

            if (m_indexOffset >= m_wavesLenght.Length)
            {
                m_indexOffset -= m_wavesLenght.Length;
            }

            int index = 0;
            int nextIndex = 0;

            // Walks outline vertices down to 0. The center in the last slot stays fixed as the
            // anchor.
            for (int i = m_quadVert.Length - 2; i >= 0; i--)
            {
				index = i - m_indexOffset;
				nextIndex = (i - 1) - m_indexOffset;

                // Wraps by the sample count. With offset 119 and i = 0, index -119 becomes 1 and
                // nextIndex -120 becomes 0.
                if (nextIndex < 0)
                {
                    nextIndex += m_quadVert.Length - 1;
                }
                if (index < 0)
                {
                    index += m_quadVert.Length - 1;
                }

                float distLen = 0;

                if (needCalculate)
                {
                    m_dist.x = m_quadVertStatic[i].x - m_quadVertStatic[m_quadVert.Length - 1].x;
                    m_dist.y = m_quadVertStatic[i].y - m_quadVertStatic[m_quadVert.Length - 1].y;
                    distLen = m_dist.magnitude;

                    m_dist.Normalize();
                    m_staticDistLen[i] = distLen;
                    m_staticVertDist[i] = m_dist;
                }
                else
                {
                    distLen = m_staticDistLen[i];
                    // Vector3 is a struct, so scaling this copy below leaves the cache unchanged.
                    m_dist = m_staticVertDist[i];
                }

                float waveLen = Mathf.Lerp(m_wavesLenght[index], m_wavesLenght[nextIndex], m_currentLerpOffset);

                // Example with defaults: vertex 15 sits at (1.5, 3), 1.5 straight up from the
                // center. A wave value of 0.4 moves it to (1.5, 3.4).
                distLen += waveLen;

                m_dist *= distLen;
                m_dist += m_quadVert[m_quadVert.Length - 1];
                m_quadVert[i] = m_dist;
            }

            for (int i = 0; i < m_quadVert.Length; i++)
            {
                m_vertices[i] = m_quadVert[i];
            }
        }
        // Assigned even when m_speed is 0.
        m_mesh.vertices = m_vertices;
        m_mesh.RecalculateBounds();
    }

    /// <summary>
    /// Writes a full-height 1 into the sample at -m_indexOffset, wrapped by adding Length - 1.
    /// </summary>
    void CreateNextWave()
    {
        int index = -m_indexOffset;
        if (index < 0)
        {
            index += m_wavesLenght.Length - 1;
        }
        m_wavesLenght[index] = 1;
    }
    #endregion

    #region Border
    /// <summary>
    /// Pairs each current outline vertex with a second point on its ray from the center. Border 1
    /// uses the cached direction and length plus m_wavesLenght[i] without m_indexOffset, so its
    /// second edge follows the unscrolled profile. Border 2 recomputes from the live vertex: a
    /// vertex 1.9 out gets a partner at 1.9285.
    /// </summary>
    void UpdateBorderMesh(int _BorderIndex)
    {
        bool needCalculate = false;
        if (m_borderDist == null)
        {
            needCalculate = true;
            m_borderDist = new Vector3[m_quadVert.Length];
            m_borderLen = new float[m_quadVert.Length];
        }

        float distLen = 0;
        Vector3 pos = new Vector3();
        for (int i = 0; i < m_quadVert.Length - 1; i++)
        {
            pos = m_quadVert[i]; 
            
            if (needCalculate)
            {
                m_dist.x = m_quadVert[i].x - m_quadVert[m_quadVert.Length - 1].x;
                m_dist.y = m_quadVert[i].y - m_quadVert[m_quadVert.Length - 1].y;
                distLen = m_dist.magnitude;

                m_dist.Normalize();
                m_borderDist[i] = m_dist;
                m_borderLen[i] = distLen;
            }
            else
            {
                m_dist = m_borderDist[i];
                distLen = m_borderLen[i];
            }

            if (_BorderIndex == 1)
            {
                m_dist *= distLen * m_borderWidth + m_wavesLenght[i];
            }
            else
            {
                m_dist.x = m_quadVert[i].x - m_quadVert[m_quadVert.Length - 1].x;
                m_dist.y = m_quadVert[i].y - m_quadVert[m_quadVert.Length - 1].y;
                distLen = m_dist.magnitude;

                m_dist.Normalize();

                m_dist *= distLen * m_borderWidth2;
            }

            m_dist += m_quadVert[m_quadVert.Length - 1];
            // Border 2 swaps the even and odd slots relative to border 1, so the shared triangle
            // layout sees its two edges exchanged.
            if (_BorderIndex == 1)
            {
                m_borderVertices[i * 2] = pos;
                m_borderVertices[i * 2 + 1] = m_dist;
            }
            else
            {
                m_borderVertices[i * 2 + 1] = pos;
                m_borderVertices[i * 2] = m_dist;
            }
        }

        if (_BorderIndex == 1)
        {
            m_borderMesh.vertices = m_borderVertices;
            m_borderMesh.RecalculateBounds();
        }
        else
        {
            m_borderMesh2.vertices = m_borderVertices;
            m_borderMesh2.RecalculateBounds();
        }
    }

    /// <summary>
    /// Builds one border mesh: 240 vertices (two per outline vertex) and UVs where the even slot
    /// copies the outline UV and the odd slot scales it by m_borderWidth. Positions match
    /// UpdateBorderMesh, except border 1 measures from the current outline rather than a cache.
    /// </summary>
    void SetBorderMesh(int _BorderIndex)
    {
        m_borderVertices = new Vector3[m_vertices.Length * 2 - 2];
        m_borderTriangles = new int[m_triangles.Length * 2];
        m_borderUV = new Vector2[m_borderVertices.Length];

        Vector3 pos = new Vector3();
        Vector3 dist = new Vector3();
        float distLen = 0;
        #region two polys color &uv
        for (int i = 0; i < m_quadVert.Length - 1; i++)
        {
            pos = m_quadVert[i];
            dist = m_quadVert[i] - m_quadVert[m_quadVert.Length - 1];
            distLen = dist.magnitude;

            dist.Normalize();
            if (_BorderIndex == 1)
            {
                dist *= distLen * m_borderWidth + m_wavesLenght[i];
            }
            else
            {
                dist *= distLen * m_borderWidth2;
            }
            dist += m_quadVert[m_quadVert.Length - 1];
            if (_BorderIndex == 1)
            {
                m_borderVertices[i * 2] = pos;
                m_borderVertices[i * 2 + 1] = dist;
            }
            else
            {
                m_borderVertices[i * 2 + 1] = pos;
                m_borderVertices[i * 2] = dist;
            }
            m_borderUV[i * 2] = m_uv[i];
            m_borderUV[i * 2 + 1] = m_uv[i] * m_borderWidth;
        }
        #endregion
        #region tris
        m_borderTriangles[0] = 1;
        m_borderTriangles[1] = 0;
        m_borderTriangles[2] = 2;


        // (121 / 4 * 4) * 2 - 2 = 238 strip triangles over slots i, i + 1, i + 2. Odd triangles
        // swap their first two indices so the whole strip keeps one winding.
        for (int i = 0; i < (m_quadVert.Length / 4 * 4) * 2 - 2; i++)
        {
            if (i % 2 == 0)
            {
                m_borderTriangles[i * 3 + 0] = i + 1;
                m_borderTriangles[i * 3 + 1] = i;
                m_borderTriangles[i * 3 + 2] = i + 2;
            }
            else
            {
                m_borderTriangles[i * 3 + 0] = i;
                m_borderTriangles[i * 3 + 1] = i + 1;
                m_borderTriangles[i * 3 + 2] = i + 2;
            }
        }

        // The final two triangles, (1, 239, 238) and (0, 1, 238), join the strip's end to its
        // start, filling all 720 indices.
        m_borderTriangles[m_borderTriangles.Length - 6] = 1;
        m_borderTriangles[m_borderTriangles.Length - 5] = m_borderVertices.Length - 1;
        m_borderTriangles[m_borderTriangles.Length - 4] = m_borderVertices.Length - 2;

        m_borderTriangles[m_borderTriangles.Length - 3] = 0;
        m_borderTriangles[m_borderTriangles.Length - 2] = 1;
        m_borderTriangles[m_borderTriangles.Length - 1] = m_borderVertices.Length - 2;
        #endregion

        if (_BorderIndex == 1)
        {
            m_borderMesh.vertices = m_borderVertices;
            m_borderMesh.triangles = m_borderTriangles;
            m_borderMesh.uv = m_borderUV;
            m_borderMesh.RecalculateBounds();
        }
        else
        {
            m_borderMesh2.vertices = m_borderVertices;
            m_borderMesh2.triangles = m_borderTriangles;
            m_borderMesh2.uv = m_borderUV;
            m_borderMesh2.RecalculateBounds();
        }
    }
    #endregion

    /// <summary>
    /// Runs every physics step while a Player part overlaps, so the pool's upward force keeps
    /// acting.
    /// </summary>
    void OnTriggerStay2D(Collider2D _collider)
    {
        if (_collider.tag == "Player")
        {
            m_waterPool.AddForcePartsInWater(_collider.gameObject.GetComponent<Rigidbody2D>());
        }
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.tag == "Player")
        {
            m_waterPool.SpeedDownInWater(_collider.gameObject.GetComponent<Rigidbody2D>(), true);
            m_waterPool.CreateSplash(_collider.gameObject.GetComponent<Rigidbody2D>());

            RagdollPart rp = _collider.gameObject.GetComponent<RagdollPart>();
            // The head starts the underwater sound only while it is alive.
            rp.EnterWater();
            if (rp.GetPartType() == RagdollPart.T_HEAD && !rp.isDead)
                SoundManager.UnderwaterEffect(true);
        }
        // Tesla rays are tracked for as long as they overlap.
        if (_collider.gameObject.tag == "tesla_ray")
        {
            m_arrTesla.Add(_collider.gameObject.GetComponent<TeslaRay>());
        }
    }

    void OnTriggerExit2D(Collider2D _collider)
    {
        if (_collider.tag == "Player")
        {
            // Drag is cleared, and the head stops the underwater sound whether it is dead or not.
            m_waterPool.SpeedDownInWater(_collider.gameObject.GetComponent<Rigidbody2D>(), false);
            RagdollPart rp = _collider.gameObject.GetComponent<RagdollPart>();
            rp.ExitWater();
            if (rp.GetPartType() == RagdollPart.T_HEAD)
                SoundManager.UnderwaterEffect(false);
        }
        if (_collider.gameObject.tag == "tesla_ray")
        {
            m_arrTesla.Remove(_collider.gameObject.GetComponent<TeslaRay>());
        }
    }

    /// <summary>
    /// Skips the build state. Otherwise the lighting effect plays while any tracked ray has
    /// needAttack set, and stops when none does.
    /// </summary>
    void UpdateTesla()
    {
        if (Game.state == "build")
        {
            return;
        }

        bool ready = false;
        for (int i = 0; i < m_arrTesla.Count; i++)
        {
            if (m_arrTesla[i].needAttack)
            {
                ready = true;
                break;
            }
        }

        if (ready)
        {
            // isPlaying is checked so Play and Stop are issued only when the state must change.
            if (!m_waterPool.lighting.isPlaying)
                m_waterPool.lighting.Play();
        }
        else
        {
            if (m_waterPool.lighting.isPlaying)
                m_waterPool.lighting.Stop();
        }
    }

    void UpdateWaterTextureOffset()
    {
        m_textureOffste.x += m_waterSpeed * m_game.m_timeSpeed;
        m_waterMaterial.SetFloat("_Offset", m_textureOffste.x);
    }

    /// <summary>
    /// Sends one blood blend to the water and both border materials. WaterPool passes 0 to clear it
    /// and a rising value while fish feed.
    /// </summary>
    public void SetBlood(float _val)
    {
        m_waterMaterial.SetFloat("_BloodLerp", _val);
        m_borderMaterial1.SetFloat("_BloodLerp", _val);
        m_borderMaterial2.SetFloat("_BloodLerp", _val);
    }
}
