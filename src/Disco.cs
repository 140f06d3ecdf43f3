using UnityEngine;

/// <summary>
/// Disco ball on the roof or under the block; only one can be placed, so it registers itself with
/// the grid. In play it is lit and burns the nearest part within attack radius through the base
/// shot until the round ends.
/// </summary>
public class Disco : BaseWeapon
{
	Animator m_animator;

	protected override void Start()
	{
		base.Start();
		m_animator = GetComponent<Animator>();
		m_grid.SetDisco(gameObject);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Shot(_part, distance);
		// The base shot leaves the weapon in S_SHOT_ANIM; no clip is waited for, so it reloads now.
		ChangeState(S_AIM);
	}

	protected override void ResetForPlayMode()
	{
		m_animator.SetBool("on", true);
	}

	protected override void ResetForBuildingMode()
	{
		m_animator.SetBool("on", false);
	}

	/// <summary>
	/// Called when the round ends. S_HIDEN keeps every later aim or shot request out until building
	/// mode.
	/// </summary>
	public void TurnOff()
	{
		m_animator.SetBool("on", false);
		ChangeState(S_HIDEN);
	}
}
