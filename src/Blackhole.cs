using UnityEngine;

/// <summary>
/// Black hole in the centre zone. It hurts the nearest part within attack radius through the base
/// shot (a negative m_impulse pulls the part in) and marks the ragdoll as in the black hole while
/// a part is that close; RagdollPart reads the level for the burn.
/// </summary>
public class Blackhole : BaseWeapon
{
	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		m_ragdoll.SetInBlackhole(true);
		Shot(_part, distance);
		// The base shot leaves the weapon in S_SHOT_ANIM; no clip is waited for, so it reloads now.
		ChangeState(S_AIM);
	}

	protected override void StopAttaking()
	{
		// Only the hole that was pulling lets go, so an idle one does not clear another's hold.
		if (IsAttacking())
		{
			m_ragdoll.SetInBlackhole(false);
		}
		base.StopAttaking();
	}
}
