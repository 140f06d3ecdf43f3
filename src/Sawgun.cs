/*
 * Throws spinning shuriken at a ragdoll part and settles their hits. Attack stores the target and
 * starts the throw animations. Outside build mode, Update polls AttackEnded each frame. When a
 * throw finishes, it spends one ammo and spawns a shuriken pushed toward the stored part. Each
 * shuriken is given this weapon and reports back through DealDamage: a body hit refunds the ammo,
 * and a wall hit deals reduced damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Sawgun : BaseWeapon
{
#pragma warning disable 0649
	private Animator m_mainAnim;
	private Animator m_railsAnim;
    [SerializeField]
    private GameObject m_suriken;
    private RagdollPart m_partToAttack;
	private SimpleProgressor m_progressor;
#pragma warning restore 0649

    /// <summary>
    /// Static, so every Sawgun shares one list of live shuriken, and one BuildingMode call destroys
    /// all of them.
    /// </summary>
    private static List<GameObject> m_arrSuriken = new List<GameObject>();

    protected override void Start()
	{
		base.Start();
        m_weaponObj = transform.Find("suriken_animation").gameObject;
        m_mainAnim = m_weaponObj.GetComponent<Animator>();
        m_railsAnim = m_weaponObj.transform.Find("suriken_rail").Find("suriken_hot").gameObject.GetComponent<Animator>();
        m_attackEnded = m_weaponObj.GetComponent<AttackEnded>();

		m_progressor = m_weaponObj.transform.Find("progressor").GetComponent<SimpleProgressor>();
	}

	public override void InitLevel(int lvl)
	{	
		m_lvl = lvl;
		switch(m_lvl)
		{
			case 1:
			break;
			case 2:
				// Only level 2 changes damage, to 30% over base; for example, a base of 20 becomes
				// 26.
				m_damage = m_baseDamage * 1.3f;
				m_gridElement.SetMyPlacementMode(GridData.zoneAllForBoss);
			break;
		}
		m_grid.SetZonesVisible(true, false);
	}

    protected override void Attack(RagdollPart _part, float distance)
    {
        m_partToAttack = _part;
        ChangeState(S_AIM);
        m_mainAnim.SetTrigger("attack");
        m_railsAnim.SetTrigger("attack");
		// The bar shows ammo before this throw, because the decrement happens later in
		// UpdateEndAttack.
		m_progressor.SetVals(m_ammo, m_maxAmmo);

        WeaponSound.PlayShurikenGunShoot(_audioSource, 1f);
    }

    protected override void Update()
    {
        base.Update();

		if(Game.state == "build")
			return;
		
        UpdateEndAttack();
    }

	public override void BuildingMode()
	{
		base.BuildingMode();
		for(var i = 0; i < m_arrSuriken.Count; i++)
			Destroy(m_arrSuriken[i]);
		m_arrSuriken.Clear();
		m_mainAnim.Play("suriken_still");
		m_railsAnim.Play("suriken_hot_away");
		m_progressor.SetVals(1, 1);
	}

	private void UpdateEndAttack()
    {
        // The throw only completes here, so ammo use and spawning wait for AttackEnded to report
        // the end.
        if (m_attackEnded.IsEnded())
        {
            m_attackEnded.Reset();
            m_ammo--;
            CreateSuriken();
        }
    }

    private void CreateSuriken()
    {
        GameObject newSuriken = Instantiate(m_suriken);
        newSuriken.GetComponent<Suriken>().Init(m_lvl);
        newSuriken.name = "suriken";
        // The spawn point is 0.8 units along the weapon's local x axis, converted to world space.
        Vector3 pos = m_weaponObj.transform.TransformPoint(new Vector3(0.8f, 0, 0));
        if (m_arrSuriken.Count > 0)
            pos.z = m_arrSuriken[m_arrSuriken.Count - 1].transform.position.z - 0.001f;
        newSuriken.transform.position = pos;
        Vector2 direction = new Vector2(m_partToAttack.GetPosition().x - newSuriken.transform.position.x,
                                              m_partToAttack.GetPosition().y - newSuriken.transform.position.y);
		// Normalised so the 1600 force below is the same whatever the distance to the target.
		direction.Normalize();
        newSuriken.GetComponent<Suriken>().SetSawgun(this);
        newSuriken.GetComponent<Rigidbody2D>().AddForce(direction * 1600);
        // Integer Random.Range excludes its upper bound, so the spin is -2000 to -1001.
        newSuriken.GetComponent<Rigidbody2D>().angularVelocity = UnityEngine.Random.Range(-2000, -1000);
        
        m_arrSuriken.Add(newSuriken);
    }

    public void DealDamage(RagdollPart _part, bool _onWall)
    {
        if (_onWall)
        {
            // A wall hit deals a third of the damage; for example, 26 becomes about 8.67.
            m_ragdoll.DealDamage(_part.GetPartType(), m_damage / 3,
                               m_gridElement.GetWeaponType(), Ragdoll.UP_DAMAGE_AIM,
                               false, gameObject);
        }
        else
        {
            // A body hit applies the base attack at distance 0 and returns the ammo spent when the
            // throw ended.
            base.Attack(_part, 0);
            ChangeState(S_AIM);
            m_ammo++;
        }
    }
}
