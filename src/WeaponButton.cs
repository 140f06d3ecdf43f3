using UnityEngine;

/// <summary>
/// Tags a weapon button in a BuildingGUI tab with the PlacementGrid weapon id it places.
/// </summary>
public class WeaponButton : MonoBehaviour {
	public int m_weaponId;
}
