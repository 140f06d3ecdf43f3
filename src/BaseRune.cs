using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A rune button in RunesGUI's runes_holder (rune1..rune10), and the cursor rune that follows the
/// mouse while a rune is being put on a weapon. A selected rune sits in a slot and cannot be
/// picked again until it leaves it.
/// </summary>
public class BaseRune : MonoBehaviour {
	private Button m_button;
	private GameObject m_selectedMark;
	private bool m_selected = false;

	/// <summary>
	/// Called by RunesGUI while the holder may be inactive, so the lookups are done here and not in
	/// Awake.
	/// </summary>
	public void Init() {
		m_button = GetComponent<Button>();
		m_selectedMark = transform.Find("selected").gameObject;
		Deselect();
	}

	public void On() {
		m_button.interactable = !m_selected;
	}

	public void Off() {
		m_button.interactable = false;
	}

	public void Select() {
		m_selected = true;
		m_selectedMark.SetActive(true);
	}

	public void Deselect() {
		m_selected = false;
		m_selectedMark.SetActive(false);
	}

	/// <summary>
	/// Cursor rune: shows the child icon "rune&lt;id&gt;" and hides the others.
	/// </summary>
	public void SelectRune(int id) {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(child.name == "rune" + id);
		}
	}
}
