/*
 * A stake weapon that impales a ragdoll in two stages. When the main body enters range with the
 * stake hidden, StakeSensor calls Pierce, which lines the body up with the stake, stops it and
 * starts the attack animation. While the stake is moving, StakeFixSensor calls Fixing, which runs
 * Attack, sprays blood and, after a short delay, pins the main body with a FixedJoint2D. From 0.5
 * s after pinning, the sensorDeleteJoints sensor can call DeleteJoints to release and toss the
 * body, which starts the cooldown in UpdateAttackDelay.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Stake : BaseWeapon
{
	int m_speed = 80;
	RaycastHit2D[] m_arrRaycast;
	GameObject m_idle;
	GameObject m_attack;
	Rigidbody2D m_attackRigidbody;
	bool m_isGoBack = false;
	bool m_onTop;
	float m_currTimeOnTop = 0f;
	float m_timeOnTop = 2f;
	bool m_onStake;
	bool m_isStakeMoving = false;
	/// <summary>
	/// True while the stake is retracted. Pierce requires it, and UpdateStakeMoving sets it again
	/// after the animation.
	/// </summary>
	bool m_isStakeHiden = true;
	bool m_isPierce;
	float m_currentPierceTime = 0f;
	float m_pierceDelay = 0.02f;
	GameObject m_bodyToConnect;
	CircleProgressor m_progressor;
	GameObject m_stakeImg;

	Animator m_animator;
	Animator m_bloodAnimator;
	FixedJoint2D m_joint;
	float m_curreTimeAttackDelay = 0f;
	bool m_canAttack = true;
	bool m_needUpdateAttackDelay = false;
	DecalManager m_decalManager;
	bool m_isIdle = true;
	/// <summary>
	/// Stays false for 0.5 s after pinning, so the release sensor cannot free the body at once.
	/// </summary>
	bool m_jointCanBeDestroy = false;
    string m_progressorLayer = "Weapons1Front";
    int m_progressorOrderInLayer = 171;

    // Use this for initialization
    protected override void Start()
	{
		base.Start ();
		// A counter shared by all stakes. OnDestroy decrements it but never below zero.
		MaskManager.needMask++;
		m_animator = transform.Find ("stake 1").Find ("animation").gameObject.GetComponent<Animator>();
		m_stakeImg = transform.Find ("stake 1").Find ("animation").Find ("stake").gameObject;
		m_joint = transform.Find ("stake 1").Find ("animation").Find ("stake").gameObject.GetComponent<FixedJoint2D>();
		m_attackEnded = transform.Find("stake 1").Find("animation").gameObject.GetComponent<AttackEnded>();
		m_bloodAnimator = transform.Find ("stake 1").Find ("animation").Find ("stake").Find("stake_blood").gameObject.GetComponent<Animator>();
		m_progressor = transform.Find("circle_progressor").gameObject.GetComponent<CircleProgressor>();
        ResetProgressorLayer();
        m_decalManager = GameObject.Find ("DecalManager").GetComponent<DecalManager>();
		m_stakeImg.SetActive(false);
	}

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                // Level 2 raises the max ammo multiplier to 1.5 and switches the placement mode to
                // 13.
                m_maxAmmoMultipler = 1.5f;
                m_gridElement.SetMyPlacementMode(13);
                break;
        }
        m_grid.SetZonesVisible(true, false);
    }

    // Update is called once per frame

    protected override void Update()
	{
		base.Update ();

		UpdateStakeMoving ();
		UpdateAttackDelay ();
	}

	IEnumerator Fix(float _time)
	{
		yield return new WaitForSeconds(_time);
		// Aligns the body on the axis across the stake, x for floor and ceiling and y for walls,
		// so it sits on the stake line.
		if (m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_FLOOR || m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_CEILING)
		{
			m_ragdoll.mainBody.rigidbody.position = new Vector2(m_stakeImg.transform.position.x, m_ragdoll.mainBody.rigidbody.position.y);
		}
		else
		{
			m_ragdoll.mainBody.rigidbody.position = new Vector2(m_ragdoll.mainBody.rigidbody.position.x, m_stakeImg.transform.position.y);
		}

		// The anchor is the body's position in the stake's local space, so the joint holds the
		// body where it is now.
		m_joint.anchor = m_joint.transform.InverseTransformPoint(m_ragdoll.mainBody.rigidbody.position);
		m_joint.connectedBody = m_ragdoll.mainBody.rigidbody;
		m_joint.enabled = true;
		m_onStake = true;
	}

	public void Fixing(GameObject _body)
	{
		// Fixing sets isOnStake before Fix runs, so repeat triggers during the fix delay return
		// here.
		if (m_ragdoll.isOnStake || m_ragdoll.isOnHook) return;
        if (m_ragdoll.isOnRocket) return;
		if (m_ammo <= 0) return;
		if (!m_canAttack) return;
		
		// Pinning only happens while the stake is extending and nothing is pinned yet.
		if (!m_isStakeMoving || m_onStake) return;

		
		if (m_ragdoll.IsInWater())
		{
			Achievement71.Progress();
		}
		
		if (m_ragdoll.isOnHook)
		{
			Achievement89.Progress();
		}
		
		Attack(_body.GetComponent<RagdollPart>(), 0);
		
		float _fixDelay = 0.02f;
		
		// A body within 2 units of the weapon is pinned after 0.005 s instead of 0.02 s.
		if (Vector2.Distance(transform.position, m_ragdoll.mainBody.GetPosition()) < 2f)
		{
			_fixDelay = 0.005f;
		}
		
		StartCoroutine(Fix(_fixDelay));
		SetBlood ();

		Vector3 _bloodDirection = transform.TransformVector (new Vector3(1, 0, 0));
		m_decalManager.SpawnAllBlood (_body.transform.position, _bloodDirection, 1.6f, true, true);
		
		m_ragdoll.isOnStake = true;
		m_jointCanBeDestroy = false;
		StartCoroutine (JoinCanBeDestroy ());
	}
	
	IEnumerator JoinCanBeDestroy()
	{
		yield return new WaitForSeconds (0.5f);
		m_jointCanBeDestroy = true;
	}

	public void Pierce(GameObject _body)
	{
		if (m_ragdoll == null) return;
		if (m_ragdoll.isOnStake) return;
		if (m_ammo <= 0) return;
		if (!m_canAttack) return;
		// Only the ragdoll's main body can start a pierce, and only while the stake is hidden and
		// idle.
		if (m_isStakeMoving || m_onStake || !m_isStakeHiden || _body.GetComponent<RagdollPart>() != m_ragdoll.mainBody) return;
		
		
		Rigidbody2D _bRigidbody2D = _body.GetComponent<Rigidbody2D>();
		
		if (m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_FLOOR || m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_CEILING)
		{
			m_ragdoll.mainBody.rigidbody.position = new Vector2(m_stakeImg.transform.position.x, m_ragdoll.mainBody.rigidbody.position.y);
		}
		else
		{
			m_ragdoll.mainBody.rigidbody.position = new Vector2(m_ragdoll.mainBody.rigidbody.position.x, m_stakeImg.transform.position.y);
		}
		
		
		// Stops every part so the body stays on the stake line while the stake extends.
		for(int i = 0; i < m_ragdollParts.Count; i++)
		{
			m_ragdollParts[i].rigidbody.velocity = Vector2.zero;
		}

		m_animator.SetTrigger("attack");
		Achievement90.Progress (gameObject);

		m_isStakeMoving = true;
		m_isStakeHiden = false;
		SoundManager.PlaySoundWeapon (_audioSource, WeaponSoundType.STAKE_ATTACK, 1f, true);
	}
	
	void UpdateStakeMoving()
	{
		// When the attack animation reports that it has ended, the stake stops counting as moving
		// and the hide sound plays 1.05 s later.
		if (m_isStakeMoving && m_attackEnded.IsEnded() == true)
		{
			m_isStakeMoving = false;
			StartCoroutine(PlayHideSound());
		}

		// The stake counts as hidden again only once IsEnded reports false, which lets Pierce run
		// again.
		if (!m_isStakeHiden && !m_isStakeMoving && !m_attackEnded.IsEnded())
		{
			m_isStakeHiden = true;
		}
	}

	IEnumerator PlayHideSound()
	{
		yield return new WaitForSeconds(1.05f);
		SoundManager.PlaySoundWeapon (_audioSource, WeaponSoundType.STAKE_HIDE, 1f, true);
	}
	
	void UpdateAttackDelay()
	{
		// After a release this counts up to m_attackDelay, then allows attacks again and resets
		// the timer.
		if (m_needUpdateAttackDelay)
		{
			m_curreTimeAttackDelay += Time.deltaTime;
			if (m_curreTimeAttackDelay >= m_attackDelay)
			{
				m_curreTimeAttackDelay = 0f;
				m_needUpdateAttackDelay = false;
				m_canAttack = true;
			}
		}
	}
	
	void SetBlood()
	{
		// Blood grows as ammo is spent: with 3 of 4 ammo left it is 0.25, and with none left it is
		// 1.
		m_bloodAnimator.SetFloat("anim_progress", 1f - m_ammo / (float)m_maxAmmo);
	}

	public bool onStake
	{
		get
		{
			return m_onStake;
		}
	}

	public void DeleteJoints()
	{
		if (!m_onStake) return;
		
		m_onStake = false;
		m_joint.enabled = false;
		// Applies an upward world-space push of 10, whatever the placement.
		m_ragdoll.mainBody.SetImpuls(new Vector2(0, 10f));
		m_needUpdateAttackDelay = true;
		m_canAttack = false;
		m_ragdoll.isOnStake = false;
	}
	
	protected override void Attack(RagdollPart _part, float distance)
	{
		base.Attack (_part, distance);
		if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}	
	}

	public override void BuildingMode ()
	{
		if (m_progressor)
		{
			// Shows a full progressor before the base switch to building mode.
			m_progressor.SetVals(m_maxAmmo, m_maxAmmo);
		}
        base.BuildingMode();

		m_onStake = false;

		m_stakeImg.SetActive (false);
		m_isStakeMoving = false;
		m_isStakeHiden = true;
		m_animator.Play ("stake_hidden");
	}

	public override void PlayMode ()
	{
		base.PlayMode ();

		m_stakeImg.SetActive (true);
		// The int overload of Random.Range excludes its upper bound, so the blood variant is 0 or
		// 1.
		m_bloodAnimator.SetInteger("animNum", UnityEngine.Random.Range(0, 2));
	}
	
	void OnDestroy()
	{
		if (MaskManager.needMask > 0)
			MaskManager.needMask--;
	}

	public bool jointCanBeDestroy 
	{
		get
		{
			return m_jointCanBeDestroy;
		}
	}

    public override void SetProgressorLayer(string _layerName)
    {
        base.SetProgressorLayer(_layerName);
        transform.Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);

    }

    public override void ResetProgressorLayer() 
    {
        base.ResetProgressorLayer();
        if (m_isInMouse)
            return;
        m_progressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
    }
}
