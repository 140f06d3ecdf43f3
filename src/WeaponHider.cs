using UnityEngine;

/// <summary>
/// Doors at the base of an empty weapon: they open, the weapon slides out through them, and they
/// close behind it. The Animator of the child "doors" runs the doors, and its animation events
/// come back here through HiderAnim.
/// </summary>
public class WeaponHider : MonoBehaviour
{
	private BaseWeapon m_weapon;
	private Animator m_doors;

	/// <summary>
	/// Called right after the hider is made. scaleX mirrors the doors with the weapon.
	/// </summary>
	public void InitWeapon(BaseWeapon weapon, float scaleX)
	{
		m_weapon = weapon;
		transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);

		m_doors = transform.Find("doors").GetComponent<Animator>();
		m_doors.SetTrigger("open");
	}

	/// <summary>
	/// The weapon has gone far enough.
	/// </summary>
	public void CloseDoors()
	{
		m_doors.SetTrigger("close");
	}

	public void DoorsOpened()
	{
		m_weapon.HideFromScene();
	}

	/// <summary>
	/// The hider stays shut in its place, done with the weapon, until the round is cleared.
	/// </summary>
	public void DoorsClosed()
	{
		m_weapon = null;
	}
}
