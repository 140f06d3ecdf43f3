using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A rune slot (RunesGUI's slots_holder/rune_1 and rune_2, and the same two on BaseGUI). Its
/// children "rune1".."rune10" are the rune icons: only the chosen rune's one is shown. An id of 0
/// or less is an empty slot.
/// </summary>
public class SelectedRune : MonoBehaviour {
	private int m_id = 0;

	private Color m_highlight = new Color(1.0f, 0.92f, 0.16f, 1.0f);
	private Color m_normal = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	public int GetId() {
		return m_id;
	}

	public void SelectRune(int id) {
		m_id = id;
		foreach (Transform child in transform) {
			child.gameObject.SetActive(child.name == "rune" + id);
		}
	}

	/// <summary>
	/// Tints the slot while its rune sits on a weapon.
	/// </summary>
	public void SetHighlight(bool flag) {
		GetComponent<Image>().color = flag ? m_highlight : m_normal;
	}
}
