using UnityEngine;

/// <summary>
/// Saw in the centre zone. In play its blade (child "saw") spins by m_rotationSpeed degrees per
/// physics step, and it cuts the nearest part within attack radius through the base shot. The axe
/// holder works the same way with its own spinning child; the barrel holder spins so but explodes.
/// </summary>
public class Saw : BaseWeapon
{
	GameObject m_spinning;

	protected virtual string SpinningChild
	{
		get { return "saw"; }
	}

	protected override void Start()
	{
		base.Start();
		m_spinning = transform.Find(SpinningChild).gameObject;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (Game.state == Game.PLAY_MODE)
		{
			m_spinning.transform.localEulerAngles = new Vector3(0, 0, m_spinning.transform.localEulerAngles.z + m_rotationSpeed);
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
