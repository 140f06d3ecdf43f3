using UnityEngine;

public class RagdollNumber : MonoBehaviour {
	
	private TextMesh m_text;
	private Renderer m_r;

	void Awake () {
		m_r = GetComponent<Renderer>();
		// Default layer and order until UpdateLayer overrides them.
		m_r.sortingOrder = 6;
		m_r.sortingLayerName = "Ragdoll";
	}

	public void UpdateLayer(string name, int id){
		m_r.sortingOrder = id;
		m_r.sortingLayerName = name;
	}

	public void UpdateNumber (int n) {
		// The TextMesh is fetched on every call, so this works even before Awake of other scripts.
		m_text = GetComponent<TextMesh>();
		m_text.text = "" + n;
	}
}
