using UnityEngine;

/// <summary>
/// The "rune_icon" child of a weapon: shows the rune put on the weapon (child "rune&lt;id&gt;") and
/// keeps that rune's effect on it. Rune 1 is the ammo rune (MaxAmmoRune); the other runes have no
/// effect class. An id of 0 or less takes the rune off.
/// </summary>
public class RuneIcon : MonoBehaviour {
	public const int MAX_AMMO_RUNE = 1;

	private int m_id = 0;
	private BaseIngameRune m_ingameRune;

	public int GetId() {
		return m_id;
	}

	public void SelectRune(BaseWeapon weapon, int id) {
		if (m_ingameRune) {
			m_ingameRune.Remove();
			Destroy(m_ingameRune);
			m_ingameRune = null;
		}

		m_id = id;
		foreach (Transform child in transform) {
			child.gameObject.SetActive(child.name == "rune" + id);
		}

		if (id == MAX_AMMO_RUNE) {
			m_ingameRune = gameObject.AddComponent<MaxAmmoRune>();
			m_ingameRune.Apply(weapon);
		}
	}
}
