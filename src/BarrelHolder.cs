using UnityEngine;

/// <summary>
/// Barrel holder in the centre zone. In play its barrels (child "barrels") turn by m_rotationSpeed
/// degrees per physics step, and they hit the nearest part within attack radius through the base
/// shot.
/// </summary>
public class BarrelHolder : BaseWeapon
{
	GameObject m_barrels;

	protected override void Start()
	{
		base.Start();
		m_barrels = transform.Find("barrels").gameObject;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Game.state == Game.PLAY_MODE)
		{
			m_barrels.transform.localEulerAngles = new Vector3(0, 0, m_barrels.transform.localEulerAngles.z + m_rotationSpeed);
		}
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Shot(_part, distance);
		// The base shot leaves the weapon in S_SHOT_ANIM; no clip is waited for, so it reloads now.
		ChangeState(S_AIM);
	}

	/// <summary>
	/// Reverses the spin. The sign of m_rotationSpeed is what the save keeps.
	/// </summary>
	public void ChangeDirrection()
	{
		m_rotationSpeed = -m_rotationSpeed;
	}
}
