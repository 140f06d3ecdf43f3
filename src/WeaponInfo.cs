using UnityEngine;

/// <summary>
/// Marks the "WeaponInfo" panel that BuildingGUI finds by name; BuildingGUI plays its Animator's
/// "no_money" trigger when a weapon is too dear.
/// </summary>
public class WeaponInfo : MonoBehaviour {
}
