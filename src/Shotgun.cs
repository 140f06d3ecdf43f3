/*
 * Fires a shotgun whose damage lands when the firing animation ends, not when Attack is called.
 * Attack stores the target, sets the animator flag and sprays blood along the last aim. Each
 * frame, UpdateShootAnim polls AttackEnded and, on completion, spawns a muzzle particle and calls
 * DealDamage. DealDamage applies the base attack, updates the ammo bar, ejects a shell and clears
 * the flag. Shells live in a static list shared by every shotgun, capped at 50. Update removes
 * finished muzzle particles and shells that report IsDead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shotgun : BaseWeapon
{
	#pragma warning disable 0169, 0649
	[Space(10)]

	[SerializeField]
	private GameObject m_shoot;
    [SerializeField]
    private GameObject m_sleevePref;
	protected SimpleProgressor m_progressor;
	#pragma warning restore 0169, 0649

	/// <summary>
	/// Muzzle particles owned by this shotgun, destroyed once they stop playing or on BuildingMode.
	/// </summary>
	private List<ParticleSystem> m_arrShootAnim = new List<ParticleSystem>();
	private Animator m_animator;
	private RagdollPart m_partToDamage;

    /// <summary>
    /// Static, so the 50-shell cap and the cleanup apply across every shotgun together.
    /// </summary>
    private static int m_maxCountOfSleeves = 50;
    private static List<GameObject> m_arrSleeves = new List<GameObject>();

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("shotgun_animation").gameObject;
		m_animator = m_weaponObj.GetComponent<Animator>();
		m_attackEnded = m_weaponObj.GetComponent<AttackEnded>();
		
		m_progressor = m_weaponObj.transform.Find("progressor").GetComponent<SimpleProgressor>();
		m_progressor.SetVals(m_maxAmmo, m_maxAmmo);
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch(m_lvl)
		{
			case 1:
			break;
			case 2:
				m_damage = m_baseDamage * 1.3f;
				m_gridElement.SetMyPlacementMode(GridData.zoneAllForBoss);
			break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Update()
    {
        base.Update();

        UpdateShootAnim();
        // Stepping i back after RemoveAt revisits the index the next shell has shifted into, so no
        // shell is skipped.
        for (var i = 0; i < m_arrSleeves.Count; i++)
        {
            Sleeve sleeve = m_arrSleeves[i].GetComponent<Sleeve>();
            if (sleeve.IsDead())
            {
                Destroy(m_arrSleeves[i]);
                m_arrSleeves.RemoveAt(i);
                i--;
            }
        }
    }

	protected override void Attack(RagdollPart _part, float distance)
    {
        m_partToDamage = _part;
        m_animator.SetBool("attack", true);
        ChangeState(S_AIM);
        
        Vector3 aim = m_lastAim;
        // The angle is read and reapplied through LightingSegment before the aim is used as the
        // blood direction.
        var degree = LightingSegment.GetAngle(aim);
        aim = LightingSegment.SetAngle(aim, degree);
        GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnMinigunBlood(_part.transform.position, aim);
    }
	
	/// <summary>
	/// Runs when the animation ends, so the hit uses the part stored by Attack, not the current
	/// target.
	/// </summary>
	private void DealDamage()
	{
		base.Attack(m_partToDamage, 0);
        ChangeState(S_AIM);
		m_progressor.SetVals(m_ammo, m_maxAmmo);
        CreateSleeves();
        Achievement73.Progress();
		m_animator.SetBool("attack", false);
	}

    protected override void OnShot(RagdollPart _part, float distance)
    {
        base.OnShot(_part, distance);
        
		// OnShot runs after the base shot, so an ammo count at or below zero triggers the empty
		// animation for the last shell.
		if(m_ammo <= 0)
            m_animator.SetTrigger("empty");
		WeaponSound.PlayShootgun(_audioSource, 0.9f);
    }

	public override void BuildingMode()
	{
		base.BuildingMode();
		m_animator.Play("shotgun_still");
		m_progressor.SetVals(m_maxAmmo, m_maxAmmo);
        for (var i = 0; i < m_arrSleeves.Count; i++)
            Destroy(m_arrSleeves[i].gameObject);
        m_arrSleeves.Clear();
		for (var i = 0; i < m_arrShootAnim.Count; i++)
			Destroy(m_arrShootAnim[i].gameObject);
		m_arrShootAnim.Clear();
		// Resetting here stops an end signal left from play mode from firing a shot on the next
		// frame.
		m_attackEnded.Reset();
	}

	private void UpdateShootAnim()
    {
        if (m_attackEnded.IsEnded())
        {
			m_attackEnded.Reset();
			CreateShootAnim();
            DealDamage();
        }

		for(var i = 0; i < m_arrShootAnim.Count; i++)
		{
			// Iterating forward with i-- after RemoveAt keeps the next particle from being
			// skipped.
			if(!m_arrShootAnim[i].isPlaying)
			{
				Destroy(m_arrShootAnim[i].gameObject);
				m_arrShootAnim.RemoveAt(i);
				i--;
			}
		}
    }
	
	private void CreateShootAnim()
	{
		GameObject go = Instantiate(m_shoot);
		// The muzzle sits 1.3 units along the barrel and 0.1 up, in the weapon's local space.
		go.transform.position = m_weaponObj.transform.TransformPoint(new Vector3(1.3f, 0.1f, 0));
		m_arrShootAnim.Add(go.GetComponent<ParticleSystem>());
        
        go.transform.localEulerAngles = m_weaponObj.transform.localEulerAngles + transform.localEulerAngles;
		// On a right wall the z angle becomes 180 minus the weapon angle; for example, 30 gives
		// 150, which mirrors the flash.
		if(GetComponent<GridElement>().GetMyPlacement() == GridElement.PLACEMENT_R_WALL)
			go.transform.localEulerAngles = new Vector3(go.transform.localEulerAngles.x, go.transform.localEulerAngles.y, 180 - m_weaponObj.transform.localEulerAngles.z);
	}

    private void CreateSleeves()
    {
        GameObject sleeve = Instantiate(m_sleevePref);

        // The oldest shell is dropped before adding, so the list never grows past 50.
        if (m_arrSleeves.Count == m_maxCountOfSleeves)
        {
            Destroy(m_arrSleeves[0]);
            m_arrSleeves.RemoveAt(0);
        }

        m_arrSleeves.Add(sleeve);

        sleeve.transform.position = m_weaponObj.transform.TransformPoint(new Vector3(0.25f, 0f, 0f));

        Rigidbody2D sleeveRB = sleeve.GetComponent<Rigidbody2D>();
        Vector3 force = Vector3.up;
        if (GetComponent<GridElement>().GetMyPlacement() == GridElement.PLACEMENT_R_WALL)
        {
            // On a right wall the push turns by minus the weapon angle; for example, 30 gives a
            // vector near (0.5, 0.87).
            force = Quaternion.Euler(0, 0, -m_weaponObj.transform.localEulerAngles.z) * force;
        }
        else
        {
            force = Quaternion.Euler(0, 0, m_weaponObj.transform.localEulerAngles.z + transform.localEulerAngles.z) * force;
        }
        // The vector is already unit length after rotation, so the impulse always has magnitude 1.
        force.Normalize();
        force *= 1.0f;
        sleeveRB.AddForce((Vector2)force, ForceMode2D.Impulse);
        // Integer Random.Range excludes its upper bound, so the spin is 500 to 999.
        sleeveRB.angularVelocity = UnityEngine.Random.Range(500, 1000);
    }
}
