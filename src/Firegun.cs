using UnityEngine;

/// <summary>
/// Flame gun on a wall or block face. It turns its barrel (child "firegun") to the nearest part and
/// sets it burning through the base shot; RagdollPart reads the level for the burn time.
/// </summary>
public class Firegun : BaseWeapon
{
	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("firegun").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
		{
			case 1:
				break;
			case 2:
				m_gridElement.SetMyPlacementMode(GridData.zoneAllForBoss);
				break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Shot(_part, distance);
		// The base shot leaves the weapon in S_SHOT_ANIM; no clip is waited for, so it reloads now.
		ChangeState(S_AIM);
	}
}
