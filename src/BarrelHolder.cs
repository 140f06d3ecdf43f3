/// <summary>
/// Barrel holder in the centre zone: its barrels (child "barrels") turn as a saw's blade does, and
/// its attack is an explosion about its centre, within its attack radius.
/// </summary>
public class BarrelHolder : Saw
{
	protected override string SpinningChild
	{
		get { return "barrels"; }
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		m_ammo--;
		Functions.ExplotionDamageAndImpulse(m_ragdoll, m_center.transform.position, m_attackRadius, m_impulse, m_damage, m_gridElement.GetWeaponType());
		SoundManager.PlayBarrelExplosion();
		ChangeState(S_AIM);
	}
}
