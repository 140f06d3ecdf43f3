using UnityEngine;

/// <summary>
/// Saw in the centre zone. In play its blade (child "saw") spins by m_rotationSpeed degrees per
/// physics step, and it cuts the nearest part within attack radius through the base shot.
/// </summary>
public class Saw : BaseWeapon
{
	GameObject m_saw;

	protected override void Start()
	{
		base.Start();
		m_saw = transform.Find("saw").gameObject;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Game.state == Game.PLAY_MODE)
		{
			m_saw.transform.localEulerAngles = new Vector3(0, 0, m_saw.transform.localEulerAngles.z + m_rotationSpeed);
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
