using UnityEngine;

/// <summary>
/// Ice gun in the centre zone. It turns its barrel (child "icegun") to the nearest part and fires
/// an ice bullet at it; the bullet's IceCollision calls DealDamage on the part it hits, and
/// RagdollPart reads the level for the freeze.
/// </summary>
public class icegun : BaseWeapon
{
	[Space(20)]
	public GameObject m_bullet;

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("icegun").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true, false);
	}

	/// <summary>
	/// Fires one bullet and spends one ammo; the damage comes when the bullet hits.
	/// </summary>
	protected override void Attack(RagdollPart _part, float distance)
	{
		GameObject bullet = Instantiate(m_bullet);
		bullet.GetComponent<IceCollision>().SetGun(this);
		bullet.transform.position = m_weaponObj.transform.TransformPoint(new Vector3(1.2f, 0, 0));
		Vector2 aim = new Vector2(_part.GetPosition().x - bullet.transform.position.x, _part.GetPosition().y - bullet.transform.position.y);
		aim.Normalize();
		bullet.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg);
		bullet.GetComponent<Rigidbody2D>().AddForce(aim * 1600);
		m_ammo--;
		ChangeState(S_AIM);
	}

	/// <summary>
	/// Dead parts are ignored. The base shot deals the damage and takes an ammo, which is given back
	/// because the launch already spent it.
	/// </summary>
	public void DealDamage(RagdollPart part)
	{
		if (part.isDead)
		{
			return;
		}
		base.Attack(part, 0);
		ChangeState(S_AIM);
		m_ammo++;
	}
}
