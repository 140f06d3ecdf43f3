/*
 * Shows an integer on this object's TextMesh and sets its renderer's sorting layer and order,
 * which start as Ragdoll, order 6, at Awake.
 */
using UnityEngine;

public class RagdollNumber : MonoBehaviour {
	
	private TextMesh m_text;
	private Renderer m_renderer;

	void Awake () {
		m_renderer = GetComponent<Renderer>();
		m_renderer.sortingOrder = 6;
		m_renderer.sortingLayerName = "Ragdoll";
	}

	public void UpdateLayer(string layerName, int order){
		m_renderer.sortingOrder = order;
		m_renderer.sortingLayerName = layerName;
	}

	public void UpdateNumber (int n) {
		// The TextMesh is fetched on every call instead of being cached in Awake.
		m_text = GetComponent<TextMesh>();
		m_text.text = "" + n;
	}
}
