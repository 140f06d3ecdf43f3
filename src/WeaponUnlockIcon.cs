using UnityEngine;

/// <summary>
/// Tags an icon on HealthGUI's damage bar with the PlacementGrid weapon id that opens when the
/// damage record reaches it.
/// </summary>
public class WeaponUnlockIcon : MonoBehaviour {
	public int m_weaponId;
}
