/*
 * Runs a spike trap that pins ragdoll parts reported by SpikeSensor. The first part to enter
 * extends the spikes and starts a three-second StopAttack timer. Update damages every pinned body
 * each m_attackDelay seconds and swaps bloodier sprites in as ammo falls. When the last part
 * leaves, or the timer runs out, StopAttack releases the bodies and retracts the spikes. It then
 * disables the sensor for one second. Once ammo is gone and the spikes are retracted, the trap
 * enters S_HIDEN and stops updating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spikes : BaseWeapon
{
	#pragma warning disable 0169, 0649
	[Space(10)]
	public WeaponDirection m_direction;
	private GameObject m_spikes;
	private Animator m_animator;
	#pragma warning restore 0169, 0649
	private float m_firstAttackDelay = 0.5f;
    /// <summary>
    /// This is the cooldown in seconds after retracting, before UpdateAfterAttack re-enables the
    /// sensor.
    /// </summary>
    private float m_spikeShowDelay = 1;
    /// <summary>
    /// While true, new bodies are ignored and EndAttack does nothing.
    /// </summary>
    private bool m_updateAfterAttack;
    private bool m_attacking;
    private float m_spikeAttackingDelay;
	private List<Rigidbody2D> m_arrBodyOnSpikes = new List<Rigidbody2D>();
	private float m_currentAttackDelay;
    private int m_placement = -1;
    private DecalManager m_decalManager;
    /// <summary>
    /// A separate counter from the list; reaching zero in EndAttack cuts the stop timer short.
    /// </summary>
    private int m_countBodyInSpikes;
    /// <summary>
    /// True while the spikes are extended; only the first body of a cycle starts the animation and
    /// the timer.
    /// </summary>
    private bool m_showed;

    private List<RagdollPart> m_listLifePart = new List<RagdollPart>();

    /// <summary>
    /// The handle is kept so EndAttack can stop the pending timer and start a zero-delay one in its
    /// place.
    /// </summary>
    private IEnumerator m_coroutineStopAttack;
	private SimpleProgressor m_progressor;
    private float m_currentStoppingTime;
	private float m_stopingOffset = 0.05f;
	/// <summary>
	/// Holds the blood sprite name last applied, so SetBlood only acts when the stage changes.
	/// </summary>
	private string m_bloodState = String.Empty;
    /// <summary>
    /// Static, so the limit is shared by every spike: the game time before which no spike plays
    /// its attack sound again.
    /// </summary>
    private static float _soundAttackTimeout = 0.1f;
	
	protected override void Start()
	{
		base.Start();
		// The trap itself acts as the weapon object.
		m_weaponObj = gameObject;	
		m_spikes = transform.Find("ship_1 (1)").Find("ship").Find("spikes").gameObject;
		// The spikes stay hidden until PlayMode.
		m_spikes.SetActive(false);
		m_animator = transform.Find("ship_1 (1)").Find("ship").gameObject.GetComponent<Animator>();

        // Paired with the decrement in OnDestroy.
        MaskManager.needMask++;
        m_decalManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
		
		m_progressor = transform.Find("progressor").GetComponent<SimpleProgressor>();
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch(m_lvl)
		{
			case 1:
			break;
			case 2:
				// Level 2 only changes the placement mode; unlike the guns, damage stays the same.
				m_gridElement.SetMyPlacementMode(5 + 8);
			break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Update()
	{
		base.Update();
		if(m_state == S_HIDEN)
			return;

        UpdateAfterAttack();

        // Damage ticks when the accumulator passes m_attackDelay; for example, 0.25 at 60 fps
        // fires about every 16th frame.
        m_spikeAttackingDelay += Time.deltaTime;
        if (m_spikeAttackingDelay > m_attackDelay)
        {
            m_spikeAttackingDelay = 0;
            UpdateAttacking();
        }
	}

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
		if(m_state == S_HIDEN)
			return;

        UpdateStopingBodyOnWalls();
    }

	protected override void Attack(RagdollPart _part, float distance)
	{
        if (m_ragdoll.inFatality)
        {
            // Iterates backwards because EndAttack removes each body from the list.
            for (int i = m_arrBodyOnSpikes.Count - 1; i >= 0; i--)
            {
                EndAttack(m_arrBodyOnSpikes[i].gameObject);
            }
            return;
        }
		
		// No damage is dealt during a fatality.
		Shot(_part, distance, true);
		SetBlood();
    }

    public void StartAttack(GameObject _body)
    {
		if(m_state == S_HIDEN)
 			return;
		// Bodies entering during the post-retract cooldown are ignored.
		if(m_updateAfterAttack)
            return;
        StartAttackOffset(0, _body);
    }

	private void StartAttackOffset(float _time, GameObject _body)
    {
        Ragdoll ragdoll = _body.gameObject.GetComponent<RagdollPart>().GetRagdoll();
        
        // Freezing rotation, heavy drag and zero gravity hold the part in place on the spikes.
        _body.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        _body.gameObject.GetComponent<Rigidbody2D>().drag = 200;
        _body.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;

        m_arrBodyOnSpikes.Add(_body.gameObject.GetComponent<Rigidbody2D>());

		if(m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_L_WALL || m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_R_WALL)
		{
			// Wall spikes also lock vertical movement and use more drag, so the part doesn't slide
			// down.
			_body.gameObject.GetComponent<Rigidbody2D>().drag = 700;
			_body.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
		}

        if (!m_showed)
        {
            m_showed = true;
            m_animator.SetTrigger("attack");
            m_attacking = true;
            // The timer retracts the spikes three seconds after the first hit, even if bodies
            // remain.
            m_coroutineStopAttack = StopAttack(3.0f);
            StartCoroutine(m_coroutineStopAttack);
            ragdoll.SetOnSpikes(true);
			m_animator.SetBool("stopAttack", false);
			Achievement97.Progress();
			// The shared timeout starts at 0.1; a sound at t = 5 blocks further spike sounds until
			// t = 5.8.
			if (Time.time >= _soundAttackTimeout)
			{
				_soundAttackTimeout = Time.time + 0.8f;
				SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.SPIKES_ATTACK, 0.7f, true);
			}
        }
		Achievement99.AddActivation(Time.time);

        // Blood is sprayed along the trap's local x axis, converted to world space.
        Vector3 dir = transform.TransformVector(new Vector3(1, 0, 0));
		m_decalManager.SpawnAllBlood(_body.transform.position, dir, 1f, true, true);
        m_countBodyInSpikes++;
    }

    private IEnumerator StopAttack(float _time)
    {
        yield return new WaitForSeconds(_time);
        if (m_showed)
        {
            for (int i = 0; i < m_arrBodyOnSpikes.Count; i++)
            {
                // Passes false so the forward loop isn't disturbed; the list is cleared as a whole
                // afterwards.
                EndAttack(m_arrBodyOnSpikes[i].gameObject, false);
            }
            m_arrBodyOnSpikes.Clear();
            m_animator.SetBool("stopAttack", true);
            m_updateAfterAttack = true;

            m_attacking = false;
            m_showed = false;
            m_ragdoll.SetOnSpikes(false);

            if (m_ammo == 0)
            {
                Achievement98.Progress();
            }
            
            // The sensor is switched off here and back on by UpdateAfterAttack once
            // m_spikeShowDelay has passed.
            transform.Find("sensor").gameObject.SetActive(false);
			SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.SPIKES_HIDE, 1f, true);
        }
    }

	public void EndAttack(GameObject _body, bool _isDeleteFromArr = true)
    {
		if(m_state == S_HIDEN)
 			return;
		// This skips releasing bodies during the cooldown or when nothing is pinned.
		if(m_updateAfterAttack || m_arrBodyOnSpikes.Count == 0)
            return;

		Ragdoll ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();

        m_countBodyInSpikes--;
        
        // These values restore a free-falling body: no drag, normal gravity and no constraints.
        _body.gameObject.GetComponent<Rigidbody2D>().drag = 0;
        _body.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
        _body.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        if (_isDeleteFromArr)
        {
            m_arrBodyOnSpikes.Remove(_body.gameObject.GetComponent<Rigidbody2D>());
        }

        if (m_countBodyInSpikes == 0)
        {
            // When the last body leaves, the pending timer is replaced with a zero-delay one, so
            // the spikes retract at once.
            if(m_coroutineStopAttack != null)
            {
                StopCoroutine(m_coroutineStopAttack);
                m_coroutineStopAttack = StopAttack(0);
                StartCoroutine(m_coroutineStopAttack);
            }
        }
    }

	public override void PlayMode()
	{
		base.PlayMode();
		m_spikes.SetActive(true);
		m_placement = m_gridElement.GetMyPlacement();

        BloodOff();
		// Caches the ragdoll's parts at the start of play.
		m_listLifePart = m_ragdoll.GetPartsOfRagdoll();
	}

	public override void BuildingMode()
	{
		base.BuildingMode();
		m_spikes.SetActive(false);
        m_countBodyInSpikes = 0;
		m_arrBodyOnSpikes.Clear();
		// Resetting the animation and the stopAttack flag returns the trap to idle for the next
		// round.
		m_animator.Play("ship_idle");

        m_currentStoppingTime = 0;
		m_animator.SetBool("stopAttack", false);
		m_progressor.SetVals(1, 1);
	}

	private void OnDestroy()
	{
		// The check keeps the shared counter from going below zero.
		if(MaskManager.needMask > 0)
			MaskManager.needMask--;
	}

    /// <summary>
    /// While a wall-mounted trap holds bodies, this advances a timer that resets every
    /// m_stopingOffset seconds (0.05).
    /// </summary>
    private void UpdateStopingBodyOnWalls()
    {
        if(m_arrBodyOnSpikes.Count > 0)
        {
            if (m_placement == GridElement.PLACEMENT_L_WALL || m_placement == GridElement.PLACEMENT_R_WALL)
            {
                m_currentStoppingTime += Time.deltaTime;
                if(m_currentStoppingTime >= m_stopingOffset)
                {
                    m_currentStoppingTime = 0;
                    for (int i = 0; i < m_arrBodyOnSpikes.Count; ++i)
                    {
                    }
                }
            }
        }
    }

    private void UpdateAfterAttack()
    {
        if (m_updateAfterAttack)
        {
            m_currentAttackDelay += Time.deltaTime;
            if (m_currentAttackDelay >= m_spikeShowDelay)
            {
                m_currentAttackDelay = 0;
                m_updateAfterAttack = false;
                transform.Find("sensor").gameObject.SetActive(true);
            }
        }
    }

    private void UpdateAttacking()
    {
        if (m_attacking && m_ammo >= 0)
        {
			// Each body gets an attack followed by one ammo added back, and the loop stops once
			// ammo is at or below zero.
			for(var i = 0; i < m_arrBodyOnSpikes.Count; i++)
			{
                Attack(m_arrBodyOnSpikes[i].gameObject.GetComponent<RagdollPart>(), 0);
                ++m_ammo;
                if (m_ammo <= 0)
                    break;
			}
			// One ammo is taken per tick while any remains, and the bar is updated to match.
			if (m_ammo > 0)
			{
				m_ammo--;
				m_progressor.SetVals(m_ammo, m_maxAmmo);
			}
        }

        // Out of ammo and retracted: every body is released and the weapon enters S_HIDEN, which
        // stops Update and FixedUpdate.
        if (m_ammo <= 0 && !m_showed)
        {
            if (m_state != S_HIDEN)
            {
                while (m_arrBodyOnSpikes.Count > 0)
                {
                    EndAttack(m_arrBodyOnSpikes[0].gameObject);
                }
                m_arrBodyOnSpikes.Clear();
                ChangeState(S_HIDEN);
            }
        }
    }

	private void SetBlood()
	{
		string bloodName = string.Empty;
		// Ammo fraction picks the stage: above 0.7 is blood0, above 0.4 up to 0.7 is blood1, else
		// blood2; for example, 5 of 10 gives blood1.
		float bloodPercent = (float)m_ammo / m_maxAmmo;
		if(bloodPercent > 0.7f)
			bloodName = "blood0";
		if(bloodPercent > 0.4f && bloodPercent <= 0.7f)
			bloodName = "blood1";
		if(bloodPercent <= 0.4f)
			bloodName = "blood2";
		
		if(m_bloodState == bloodName)
			return;
		m_bloodState = bloodName;

		// Earlier stages are not switched off here, so they stay visible until BloodOff runs in
		// PlayMode.
		for(var i = 0; i < m_spikes.transform.childCount; i++)
		{
			m_spikes.transform.GetChild(i).Find(bloodName).gameObject.SetActive(true);
			StartCoroutine(BloodAlpha(m_spikes.transform.GetChild(i).Find(bloodName).gameObject));
		}
	}

	private void BloodOff()
	{
		Transform child = null;
		for(var i = 0; i < m_spikes.transform.childCount; i++)
		{
			child = m_spikes.transform.GetChild(i);
			// Every child under each spike is switched off, which clears all blood stages at once.
			for(var j = 0; j < child.childCount; j++)
				child.GetChild(j).gameObject.SetActive(false);
		}
		m_bloodState = String.Empty;
	}

	private IEnumerator BloodAlpha(GameObject _blood)
	{
		Color color = _blood.GetComponent<SpriteRenderer>().color;
		// Alpha rises by 0.02 each frame, fading the sprite in over about 50 frames.
		for(float i = 0.0f; i <= 1.0f; i += 0.02f)
		{
			color.a = i;
			_blood.GetComponent<SpriteRenderer>().color = color;
			yield return null;
		}
	}
}
