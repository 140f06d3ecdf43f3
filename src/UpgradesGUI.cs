using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The upgrades screen (Canvas/UpgradesGUI). Keeps one level per PlacementGrid weapon id (1 is
/// the base level) and sells the next level of an opened weapon for euros. Each upgradable weapon
/// has a button "upgrade_&lt;id&gt;" with a Text child "level"; the Text child "euros" shows the
/// euros left.
/// </summary>
public class UpgradesGUI : MonoBehaviour {
	public const int UPGRADE_COST = 1;

	/// <summary>
	/// The highest level each weapon id's InitLevel handles; 1 means the weapon has no upgrade.
	/// Spring_l and spring_r (2, 3) use the spring's level. Block, blackhole and icegun switch on
	/// nothing in InitLevel but their level 2 is read by PlacementGrid and RagdollPart.
	/// </summary>
	static readonly int[] MAX_LEVELS = {
		3, 3, 1, 1, 2, 2, 1, 1, 1, 1,	// mine spring spring_l spring_r crossbow minigun gun gravity teleport axe
		1, 2, 1, 2, 2, 2, 1, 2, 1, 2,	// saw block hook lightning firegun rocket periodic_fire stake barrel shotgun
		1, 2, 1, 1, 2, 1, 2, 2, 1, 1,	// thumbtack water_pool fist disco sawgun deathray spicke blackhole laser zero_gravity
		1, 1, 1, 2, 2, 1, 1, 1, 1		// granatomet acid monstro icegun mini_laser periodic_shock walls_weapons periodic_acid periodic_ice
	};

	private int[] m_levels = new int[PlacementGrid.TOTAL_WEAPONS];

	public void Init() {
		for (int i = 0; i < PlacementGrid.TOTAL_WEAPONS; i++) {
			m_levels[i] = 1;
		}
	}

	void OnEnable() {
		UpdateTexts();
	}

	public int GetWeaponLevel(int weaponType) {
		return m_levels[weaponType];
	}

	public int[] GetWeaponLevels() {
		return m_levels;
	}

	public void SetWeaponLevels(List<int> levels) {
		for (int i = 0; i < levels.Count; i++) {
			m_levels[i] = levels[i];
		}
	}

	/// <summary>
	/// A weapon can be upgraded once BuildingGUI has opened it, until its highest level.
	/// </summary>
	bool CanUpgrade(int weaponType) {
		BuildingGUI buildingGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI();
		return buildingGUI.IsWeaponOpened(weaponType) && m_levels[weaponType] < MAX_LEVELS[weaponType];
	}

	public void UpdateButtonsLocks() {
		for (int i = 0; i < PlacementGrid.TOTAL_WEAPONS; i++) {
			if (MAX_LEVELS[i] > 1) {
				transform.Find("upgrade_" + i).GetComponent<Button>().interactable = CanUpgrade(i);
			}
		}
	}

	void UpdateTexts() {
		transform.Find("euros").GetComponent<Text>().text = "€" + PlayerMoney.GetEuros();
		for (int i = 0; i < PlacementGrid.TOTAL_WEAPONS; i++) {
			if (MAX_LEVELS[i] > 1) {
				transform.Find("upgrade_" + i).Find("level").GetComponent<Text>().text = m_levels[i] + "/" + MAX_LEVELS[i];
			}
		}
	}

	/// <summary>
	/// Upgrade button handler: buys the next level of the weapon for UPGRADE_COST euros and applies
	/// it to the weapons of that type already on the grid. The save is written when the screen
	/// closes (GUIManager.HideUpgradesGUI).
	/// </summary>
	public void UpgradeWeapon(int weaponType) {
		if (!CanUpgrade(weaponType)) {
			return;
		}
		if (PlayerMoney.GetEuros() < UPGRADE_COST) {
			UISounds.NoMoney();
			return;
		}

		PlayerMoney.IncEuros(-UPGRADE_COST);
		m_levels[weaponType]++;
		GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().UpdateWeaponslevel(weaponType, m_levels[weaponType]);
		UISounds.PlayGuiButton();

		// The upgrades button blinks only while there are euros to spend.
		if (PlayerMoney.GetEuros() < UPGRADE_COST) {
			GameObject.Find("Canvas").GetComponent<GUIManager>().GetBaseGUI().StopUpgradesBlink();
		}

		UpdateButtonsLocks();
		UpdateTexts();
	}
}
