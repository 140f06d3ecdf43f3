using UnityEngine;

/// <summary>
/// The always-shown part of the Canvas: the achievement panels (children achievement1..4), the
/// sandbox label, the upgrades button (child "upgrades") and the two rune slots (children rune_1
/// and rune_2) whose click starts putting that rune on a weapon.
/// </summary>
public class BaseGUI : MonoBehaviour {
	public const int ACHIEVEMENT_PANELS = 4;

	private GUIAchievement[] m_achievements = new GUIAchievement[ACHIEVEMENT_PANELS];
	private GameObject m_sendboxLabel;
	private Animator m_upgradesAnim;
	private SelectedRune m_rune1;
	private SelectedRune m_rune2;

	/// <summary>
	/// Awake, not Start, because GUIManager.Init (from Game.Start) already starts the upgrades
	/// blink. The panels are not hidden here: their Start must run while they are active, before
	/// SetVisibleAchievements asks them to init.
	/// </summary>
	void Awake() {
		for (int i = 0; i < ACHIEVEMENT_PANELS; i++) {
			m_achievements[i] = transform.Find("achievement" + (i + 1)).GetComponent<GUIAchievement>();
		}
		m_sendboxLabel = transform.Find("sandbox_label").gameObject;
		m_upgradesAnim = transform.Find("upgrades").GetComponent<Animator>();
		m_rune1 = transform.Find("rune_1").GetComponent<SelectedRune>();
		m_rune2 = transform.Find("rune_2").GetComponent<SelectedRune>();
	}

	/// <summary>
	/// Shows the first count panels and hides the rest; a shown panel takes its first achievement
	/// only once, so raising the count keeps the ones already shown.
	/// </summary>
	public void SetVisibleAchievements(int count) {
		for (int i = 0; i < ACHIEVEMENT_PANELS; i++) {
			m_achievements[i].gameObject.SetActive(i < count);
			if (i < count) {
				m_achievements[i].InitIfNot();
			}
		}
	}

	public void ResetAchievements() {
		for (int i = 0; i < ACHIEVEMENT_PANELS; i++) {
			m_achievements[i].Reset();
		}
	}

	public void StartGame() {
		for (int i = 0; i < ACHIEVEMENT_PANELS; i++) {
			m_achievements[i].StartGame();
		}
	}

	public void OnWeaponAttack(int weaponType) {
		for (int i = 0; i < ACHIEVEMENT_PANELS; i++) {
			m_achievements[i].OnWeaponAttack(weaponType);
		}
	}

	public void ShowSendboxLabel() {
		m_sendboxLabel.SetActive(true);
	}

	public void HideSendboxLabel() {
		m_sendboxLabel.SetActive(false);
	}

	public void StartUpgradesBlink() {
		m_upgradesAnim.SetBool("blink", true);
	}

	public void StopUpgradesBlink() {
		m_upgradesAnim.SetBool("blink", false);
	}

	/// <summary>
	/// Called by RunesGUI when it closes, with the ids in its two slots.
	/// </summary>
	public void SelectRunes(int rune1, int rune2) {
		m_rune1.SelectRune(rune1);
		m_rune2.SelectRune(rune2);
	}

	/// <summary>
	/// Highlights the slot holding rune id while that rune sits on a weapon.
	/// </summary>
	public void HighlightRune(int id, bool flag) {
		if (m_rune1.GetId() == id) {
			m_rune1.SetHighlight(flag);
		}
		if (m_rune2.GetId() == id) {
			m_rune2.SetHighlight(flag);
		}
	}

	public void PlaceRune1() {
		PlaceRune(m_rune1.GetId());
	}

	public void PlaceRune2() {
		PlaceRune(m_rune2.GetId());
	}

	/// <summary>
	/// Highlights the weapons that can take the rune and hangs it on the cursor; the next click on
	/// a highlighted weapon puts it there (PlacementGrid.ExitPlaceRune). The ammo rune only goes on
	/// fire guns. An empty slot does nothing.
	/// </summary>
	void PlaceRune(int id) {
		if (id <= 0) {
			return;
		}
		GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().EnterPlaceRune(id, id == RuneIcon.MAX_AMMO_RUNE);
		GameObject.Find("RunesGUI").GetComponent<RunesGUI>().CursorRuneFollowCursor(id);
	}
}
