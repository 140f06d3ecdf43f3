/*
 * Keeps a plane on the FX sorting layer at order 1014 across scene loads and passes a sweep value
 * to its material's _offset property.
 */
using UnityEngine;

public class ClearPlane : MonoBehaviour
{
    private Material m_mat;
    private Renderer m_renderer;

    // Use this for initialization
    void Start()
    {
        m_renderer = GetComponent<Renderer>();
        m_renderer.sortingOrder = 1014;
        m_renderer.sortingLayerName = "FX";

        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetOffset(float val)
    {
        // The material is fetched lazily so SetOffset works even before Start. Renderer.material
        // gives this renderer its own instance.
        if (!m_mat)
            m_mat = GetComponent<MeshRenderer>().material;

        m_mat.SetFloat("_offset", val);
    }
}
