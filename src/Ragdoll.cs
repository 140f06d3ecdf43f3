/*
 * Runs a twelve-part 2D physics ragdoll. Init finds the head, three body segments and two-segment
 * arms and legs under this transform, gives each a health pool, and builds two lists that most
 * other methods loop over: every part, and the parts still alive. Hits enter through DealDamage,
 * which spreads each hit across limbs and trunk by calling itself and returns the rise in total
 * damage. Update watches body0 and the time since the last hit so it can end a round after two
 * idle seconds, once Drop has released the ragdoll; it also sends batched damage to
 * DamagesManager. Zero gravity, gravity guns, hooks, water and the fire sound use counters so that
 * nested enter and exit calls balance, and TurnOnFatality empties the alive list and blocks
 * further damage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Ragdoll : MonoBehaviour
{
    public GameObject m_iceSparksPrefab;

    /// <summary>
    /// Every part, in the fixed order Init adds them: index 0 is the head, index 1 is body0 (read
    /// by mainBody), then the other body segments, legs and arms. Totals, the poison share and
    /// isDead walk this list, so dead parts still count there.
    /// </summary>
    private List<RagdollPart> m_arrPartOfRagdoll = new List<RagdollPart>();
    /// <summary>
    /// Parts not yet removed by SetAsDead. It starts as a copy of the full list and only shrinks;
    /// TurnOnFatality empties it, and after that every method that loops over it does nothing.
    /// </summary>
    private List<RagdollPart> m_arrNotDeadPartOfRagdoll = new List<RagdollPart>();
    /// <summary>
    /// Filled only by TurnOnFatality with the three parts still alive at that moment; StartBurn
    /// ignites exactly these.
    /// </summary>
    private List<RagdollPart> m_fireFatalityBurnList = new List<RagdollPart>();

    public static Vector2 UP_DAMAGE_AIM = new Vector2(0, 1);

    private bool m_isOnRocket;
    private bool m_isInDethRay;
    private bool m_isOnStake;
    private bool m_isOnHook;
    private bool m_isOnSpikes;
    private bool m_inBlackhole;
    private bool m_inZeroG;
    private bool m_inGravityGun;
    /// <summary>
    /// Number of gravity guns holding the ragdoll; m_inGravityGun is cleared when OutGravityGun
    /// brings it back to zero.
    /// </summary>
    private int m_inGravityGuns;
    /// <summary>
    /// Number of hook attachments not yet released; isOnHook stays true until every one has been
    /// released.
    /// </summary>
    private int m_countHook;
    private GameObject m_rocket;
    private GameObject m_deathRay;
    private bool m_isTeleportation;
    private DecalManager m_decalManager;
    private bool m_inShock;
    private FatalityManager m_fatalityManager;
    private RagdollPart m_head;
    private RagdollPart m_body0;
    private RagdollPart m_body1;
    private RagdollPart m_body2;
    private RagdollPart m_legL0;
    private RagdollPart m_legL1;
    private RagdollPart m_legR0;
    private RagdollPart m_legR1;
    private RagdollPart m_armL0;
    private RagdollPart m_armL1;
    private RagdollPart m_armR0;
    private RagdollPart m_armR1;
    private bool m_inFatality = false;

    /// <summary>
    /// Starts true so that no round end fires before Drop. Drop sets it false, and Update sets it
    /// true again once the ragdoll has been still and unhit for WAIT_TIME_TO_SCENE_END.
    /// </summary>
    private bool m_roundEnded = true;
    private DamagesManager m_damagesManager;

    private float m_timeSinceLastDamage;
    private float m_timeSincePosChanged;
    /// <summary>
    /// Distance in world units that body0 must move from m_prevPos to count as moving; smaller
    /// jitter doesn't reset the idle timer.
    /// </summary>
    private const float PREV_POS_CHANGE_DELTA = 0.1f;
    private const float WAIT_TIME_TO_SCENE_END = 2f;
    private Vector3 m_prevPos = new Vector3();

	/// <summary>
	/// Parts currently in water, kept between 0 and the part count by PartEnterWater and
	/// PartExitWater.
	/// </summary>
	private int m_partsInWater = 0;
    /// <summary>
    /// Nesting depth of ZeroG calls. Gravity is turned off on the first call and restored when
    /// ReduceZeroG brings this back to zero.
    /// </summary>
    private int m_zeroG = 0;
   
    private ZeroGEffect m_zeroGEffect;

    /// <summary>
    /// Damage summed through IncDamageOnThisUpdate since the last report to DamagesManager.
    /// </summary>
    private float m_damageOnThisUpdate;
    /// <summary>
    /// Seconds since the last report to DamagesManager; while hits keep coming, this caps the
    /// report interval at 0.5 s.
    /// </summary>
    private float m_damageWaitTime = 0;
    /// <summary>
    /// Seconds since the last hit or report; a 0.3 s quiet spell flushes pending damage early.
    /// </summary>
    private float m_noDamageTime = 0;

    private AudioSource _audioSource;

    private const float HEALTH_MULTIPLER = 10f;
    /// <summary>
    /// Equals the summed max health of the twelve parts when InitHealth runs with multiplier 1:
    /// 1500 + 3 × 1600 + 2 × (1500 + 1300) + 2 × (1300 + 800) = 16100.
    /// </summary>
    public const float TOTAL_HEALTH_NORMAL_RAGDOLL = 16100f;
    /// <summary>
    /// Share of a head or limb hit that is forwarded to the trunk; see DealDamage.
    /// </summary>
    private const float SOME_BODY_DAMAGE_MUL = 0.15f;


    /// <summary>
    /// Must run before any other member, because the part fields, both lists, the manager
    /// references and the audio source are set only here. A missing child named in the Find chains
    /// below makes Find return null, and the .gameObject access then throws.
    /// </summary>
    public void Init()
    {
        
        m_head = gameObject.transform.Find("head").gameObject.GetComponent<RagdollPart>();
        m_body0 = gameObject.transform.Find("body").Find("body0").gameObject.GetComponent<RagdollPart>();
        m_body1 = gameObject.transform.Find("body").Find("body1").gameObject.GetComponent<RagdollPart>();
        m_body2 = gameObject.transform.Find("body").Find("body2").gameObject.GetComponent<RagdollPart>();
        m_legL0 = gameObject.transform.Find("legL").Find("legL0").gameObject.GetComponent<RagdollPart>();
        m_legL1 = gameObject.transform.Find("legL").Find("legL1").gameObject.GetComponent<RagdollPart>();
        m_legR0 = gameObject.transform.Find("legR").Find("legR0").gameObject.GetComponent<RagdollPart>();
        m_legR1 = gameObject.transform.Find("legR").Find("legR1").gameObject.GetComponent<RagdollPart>();
        m_armL0 = gameObject.transform.Find("armL").Find("armL0").gameObject.GetComponent<RagdollPart>();
        m_armL1 = gameObject.transform.Find("armL").Find("armL1").gameObject.GetComponent<RagdollPart>();
        m_armR0 = gameObject.transform.Find("armR").Find("armR0").gameObject.GetComponent<RagdollPart>();
        m_armR1 = gameObject.transform.Find("armR").Find("armR1").gameObject.GetComponent<RagdollPart>();


        // The order of adding fixes the list indices; mainBody depends on body0 being second.
        m_arrPartOfRagdoll.Add(m_head);
        m_arrPartOfRagdoll.Add(m_body0);
        m_arrPartOfRagdoll.Add(m_body1);
        m_arrPartOfRagdoll.Add(m_body2);
        m_arrPartOfRagdoll.Add(m_legL0);
        m_arrPartOfRagdoll.Add(m_legL1);
        m_arrPartOfRagdoll.Add(m_legR0);
        m_arrPartOfRagdoll.Add(m_legR1);
        m_arrPartOfRagdoll.Add(m_armL0);
        m_arrPartOfRagdoll.Add(m_armL1);
        m_arrPartOfRagdoll.Add(m_armR0);
        m_arrPartOfRagdoll.Add(m_armR1);

        
        // Sandbox parts get five times the play-mode health; see InitHealth.
        if (Game.GetInSandbox())
        {
            InitHealthForSandboxMode();
        }
        else
        {
            InitHealthForPlayMode();
        }

        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            m_arrNotDeadPartOfRagdoll.Add(m_arrPartOfRagdoll[i]);
        }

        
        // These four parts are frozen here; Drop later calls UnfreezPos on the same four to
        // release the ragdoll.
        m_body0.FreezAll();
        m_head.FreezAll();
        m_armL0.FreezAll();
        m_armR0.FreezAll();


        // Physics2D layer collision settings are global rather than per object, so these pairs
        // stay ignored for every object on those layers until something changes the settings
        // again.
        Physics2D.IgnoreLayerCollision(9, 11);
        Physics2D.IgnoreLayerCollision(11, 12);
        Physics2D.IgnoreLayerCollision(11, 11);
        Physics2D.IgnoreLayerCollision(12, 12);
        Physics2D.IgnoreLayerCollision(9, 9);
		Physics2D.IgnoreLayerCollision(9, 12);

        // GameObject.Find looks these up by name. Each object must exist when Init runs, or
        // GetComponent is called on null and throws.
        m_decalManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        m_fatalityManager = GameObject.Find("FatalityManager").GetComponent<FatalityManager>();
        m_zeroGEffect = GameObject.Find( "ZeroGEffect").GetComponent<ZeroGEffect>();

        // The ragdoll survives scene loads, so its part state and lists persist until it is
        // destroyed.
        DontDestroyOnLoad(gameObject);

        m_damagesManager = GameObject.Find("DamagesManager").GetComponent<DamagesManager>();

        // Needs at least two AudioSources below the ragdoll. The first is the main source used for
        // hit and acid sounds and by audioSourceMain; the second goes to SoundManager as the idle
        // source.
        AudioSource[] srcs = GetComponentsInChildren<AudioSource>();
        _audioSource = srcs[0];
        SoundManager.SetRagdollAudioSource(_audioSource);
        SoundManager.SetRagdollAudioSourceIdle(srcs[1]);
    }

    /// <summary>
    /// Both health initialisers refresh the record marker on the health GUI after the pools change,
    /// so an object named Canvas with a GUIManager must exist.
    /// </summary>
    public void InitHealthForPlayMode()
    {
        InitHealth(1f);
        GameObject.Find("Canvas").GetComponent<GUIManager>().GetHealthGUI().UpdateRecordPos(true, true);
    }

    /// <summary>
    /// Same as play mode but with five times the health, which brings the total to 80500.
    /// </summary>
    public void InitHealthForSandboxMode()
    {
        InitHealth(5f);
        GameObject.Find("Canvas").GetComponent<GUIManager>().GetHealthGUI().UpdateRecordPos(true, true);
    }

    /// <summary>
    /// Scales each part's base pool by mult and tags the part with its RAGDOLL_PARTS value, which
    /// GetPartByType uses to route hits. The lower arms are the weakest: they get 800 in play mode
    /// and 4000 with mult 5.
    /// </summary>
    private void InitHealth(float mult)
    {
        m_head.Init(1500f * mult, (int)RAGDOLL_PARTS.HEAD);
        m_body0.Init(1600f * mult, (int)RAGDOLL_PARTS.BODY0);
        m_body1.Init(1600f * mult, (int)RAGDOLL_PARTS.BODY1);
        m_body2.Init(1600f * mult, (int)RAGDOLL_PARTS.BODY2);
        m_legL0.Init(1500f * mult, (int)RAGDOLL_PARTS.LEG_L0);
        m_legL1.Init(1300f * mult, (int)RAGDOLL_PARTS.LEG_L1);
        m_legR0.Init(1500f * mult, (int)RAGDOLL_PARTS.LEG_R0);
        m_legR1.Init(1300f * mult, (int)RAGDOLL_PARTS.LEG_R1);
        m_armL0.Init(1300f * mult, (int)RAGDOLL_PARTS.HAND_L0);
        m_armL1.Init(800f * mult, (int)RAGDOLL_PARTS.HAND_L1);
        m_armR0.Init(1300f * mult, (int)RAGDOLL_PARTS.HAND_R0);
        m_armR1.Init(800f * mult, (int)RAGDOLL_PARTS.HAND_R1);
    }

    void Update()
    {
        m_timeSinceLastDamage += Time.deltaTime;
        m_timeSincePosChanged += Time.deltaTime;
        float dist = 0f;
        
        // This is Unity's overloaded bool check. If body0 has been destroyed, dist stays 0 and the
        // movement timer keeps running.
        if(m_body0)
        {
            dist = Vector3.Distance(m_prevPos, m_body0.transform.position);
        }

        // Movement is measured from the last recorded point, not frame to frame. For example,
        // body0 drifting 0.05 units per frame resets the timer on the third frame, once the drift
        // passes 0.1.
        if (dist > PREV_POS_CHANGE_DELTA)
        {
            m_prevPos = m_body0.transform.position;
            m_timeSincePosChanged = 0;
        }

        // Ends the round once. Both 2 s timers must have expired, meaning no DealDamage call and
        // no 0.1-unit move of body0 in the last two seconds, and Drop must have re-armed
        // m_roundEnded.
        if (m_timeSinceLastDamage > WAIT_TIME_TO_SCENE_END && m_timeSincePosChanged > WAIT_TIME_TO_SCENE_END && !m_roundEnded)
        {
            m_roundEnded = true;
            GameObject.Find("Game").GetComponent<Game>().RoundEnd();
        }

        m_damageWaitTime += Time.deltaTime;
        m_noDamageTime += Time.deltaTime;

        // In sandbox, the summed damage of all parts unlocks two achievements, each only once
        // because the opened check gates it. Sandbox pools total 80500, so both thresholds can be
        // reached.
        if (Game.GetInSandbox())
        {
            float total = GetTotalDamage();

            if (total >= 20000f && GameSave.IsSteamAchievementOpened(GameSave.A_D20000) == false)
            {
                GameSave.OpenSteamAchievement(GameSave.A_D20000);
            }

            if (total >= 30000f && GameSave.IsSteamAchievementOpened(GameSave.A_D30000) == false)
            {
                GameSave.OpenSteamAchievement(GameSave.A_D30000);
            }
        }
        
        // Batches damage for DamagesManager, reported at body0's position. With hits every 0.1 s,
        // m_noDamageTime stays below 0.3, so reports go out every 0.5 s. After a quiet spell
        // m_damageWaitTime is already above 0.5, so the next pending damage is reported on the
        // following frame.
        if (m_damageWaitTime > 0.5f || m_noDamageTime > 0.3f)
        {
            // The timers are reset only when something was reported, so they keep growing while
            // nothing is pending.
            if (m_damageOnThisUpdate > 0f)
            {
                m_damagesManager.AddDamage(m_body0.transform.position, m_damageOnThisUpdate);
                m_damageOnThisUpdate = 0f;
                m_damageWaitTime = 0;
                m_noDamageTime = 0;
            }
        }
    }

    private void FixedUpdate()
    {
        UpdateAngle();
    }

    private void UpdateAngle()
    {
    }

    public AudioSource audioSourceMain
    {
        get { return _audioSource; }
    }


    /// <summary>
    /// Returns the alive list itself, not a copy: changes the caller makes affect this ragdoll, and
    /// the list is empty after a fatality.
    /// </summary>
    public List<RagdollPart> GetPartsOfRagdoll()
    {
        return m_arrNotDeadPartOfRagdoll;
    }

    /// <summary>
    /// Plays the torn-limb sound even if the part had already been removed, since List.Remove
    /// simply returns false then.
    /// </summary>
    public void SetAsDead(RagdollPart _part)
    {
        m_arrNotDeadPartOfRagdoll.Remove(_part);
        SoundManager.PlayTornLimb();
        
    }

    /// <summary>
    /// Only parts still in the alive list change; dead parts keep their gravity scale.
    /// </summary>
    public void SetGravityScale(float _scale)
    {
        for(int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            m_arrNotDeadPartOfRagdoll[i].gameObject.GetComponent<Rigidbody2D>().gravityScale = _scale;
        }
    }

    public void ResetConstraints()
    {
        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            m_arrNotDeadPartOfRagdoll[i].rigidbody.constraints = RigidbodyConstraints2D.None;
        }
    }

    /// <summary>
    /// Always index 1 of the full list, which Init fills with body0; the same part is returned even
    /// after it dies.
    /// </summary>
    public RagdollPart mainBody
    {
        get { return m_arrPartOfRagdoll[1]; }
    }

    public bool isTeleportation
    {
        get { return m_isTeleportation; }
    }

    /// <summary>
    /// BeforeTeleportation and AfterTeleportation only toggle the flag read through
    /// isTeleportation, so callers must pair them.
    /// </summary>
    public void BeforeTeleportation()
    {
        m_isTeleportation = true;
    }

    public void AfterTeleportation()
    {
        m_isTeleportation = false;
    }

    public void SetRagdollKinematic(bool _val)
    {
    }

    /// <summary>
    /// Only alive parts are touched, and parts without a HingeJoint2D are skipped.
    /// </summary>
    public void JointLimitsOn(bool _val)
    {
        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            if (m_arrNotDeadPartOfRagdoll[i].GetComponent<HingeJoint2D>())
            {
                m_arrNotDeadPartOfRagdoll[i].GetComponent<HingeJoint2D>().useLimits = _val;
            }
        }
    }

    /// <summary>
    /// Spreads a hit on one part across the skeleton by calling itself for the other parts. It
    /// returns how much the summed damage of all parts rose during this call, including every
    /// recursive share, and returns 0 with no effect while a fatality runs. Only the forwarded
    /// trunk share passes dontSpreadBodyDamage as true, so that share lands on the three body
    /// segments and doesn't bounce back to the limbs.
    /// </summary>
    public float DealDamage(int partType, float damage, int weaponType, Vector2 impulse, bool dontSpreadBodyDamage = false, GameObject weap = null)
    {
        if (m_inFatality)
        {
            return 0f;
        }

        // Any hit outside a fatality, even one of zero damage, resets the idle timers that Update
        // uses for the round end and damage reporting.
        m_noDamageTime = 0f;
        m_timeSinceLastDamage = 0f;

        RagdollPart part = GetPartByType(partType);
        float thisDamage = 0f;
        float bodyDamage = 0f;

        // Read before the switch so that the return value covers the whole recursive spread; total
        // is the max-health sum used for the progress ratio.
        float total = GetTotalHealth();
        float oldTotalDamage = GetTotalDamage();

        
        switch (partType)
        {
            // Head hit: 15% goes to the trunk and the rest to the head. For example, 100 damage
            // sends 15 to BODY0 without spreading (5 to each body segment) and 85 to the head.
            case (int)RAGDOLL_PARTS.HEAD:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    break;
            case (int)RAGDOLL_PARTS.BODY0:
            case (int)RAGDOLL_PARTS.BODY1:
            case (int)RAGDOLL_PARTS.BODY2:
                    // Counts the alive head and upper limb segments that share a trunk hit.
                    int allParts = 0;
                    if(!m_armL0.isDead) allParts++;
                    if(!m_armR0.isDead) allParts++;
                    if(!m_legL0.isDead) allParts++;
                    if(!m_legR0.isDead) allParts++;
                    if(!m_head.isDead) allParts++;
                    thisDamage = damage;
					float damageToOtherParts = 0;
                    // For a normal trunk hit with at least one alive part, a third is set aside
                    // and two thirds are shared among those parts. With none alive, or for a
                    // forwarded share, the whole hit stays on the trunk.
                    if(allParts > 0 && !dontSpreadBodyDamage) damageToOtherParts = thisDamage * 0.33f;
                    else if(allParts == 0 || dontSpreadBodyDamage) damageToOtherParts = thisDamage;

                    thisDamage -= damageToOtherParts;

                    // A forwarded share splits evenly over the three segments, so 15 becomes 5
                    // each.
                    if (dontSpreadBodyDamage)
                    {
                        m_body0.TakeDamage(damageToOtherParts / 3, weaponType, impulse, weap);
                        m_body1.TakeDamage(damageToOtherParts / 3, weaponType, impulse, weap);
                        m_body2.TakeDamage(damageToOtherParts / 3, weaponType, impulse, weap);
                    }
                    else if (allParts <= 1)
                    {
					m_body0.TakeDamage(damageToOtherParts/3, weaponType, impulse, weap);
					m_body1.TakeDamage(damageToOtherParts/3, weaponType, impulse, weap);
					m_body2.TakeDamage(damageToOtherParts/3, weaponType, impulse, weap);
				}

                    // Each alive part gets an equal share and sends its own 15% back to the trunk.
                    // For example, 100 on the trunk with all five alive gives 13.4 per part, and
                    // each sends about 2.01 back to BODY0. The division only runs for an alive
                    // part, so allParts is at least 1 there.
                    if (dontSpreadBodyDamage == false)
                    {
                        if (!m_armL0.isDead) DealDamage((int)RAGDOLL_PARTS.HAND_L0, thisDamage / allParts, weaponType, impulse, false, weap);
                        if (!m_armR0.isDead) DealDamage((int)RAGDOLL_PARTS.HAND_R0, thisDamage / allParts, weaponType, impulse, false, weap);
                        if (!m_legL0.isDead) DealDamage((int)RAGDOLL_PARTS.LEG_L0, thisDamage / allParts, weaponType, impulse, false, weap);
                        if (!m_legR0.isDead) DealDamage((int)RAGDOLL_PARTS.LEG_R0, thisDamage / allParts, weaponType, impulse, false, weap);
                        if (!m_head.isDead) DealDamage((int)RAGDOLL_PARTS.HEAD, thisDamage / allParts, weaponType, impulse, false, weap);
                    }

                    break;
            // Upper leg: after the 15% trunk share, half goes to this segment and the other half
            // to the lower leg if it is alive, otherwise back to this segment. For example, 100
            // damage gives 15 to the trunk, 42.5 here and 42.5 to LEG_L1.
            case (int)RAGDOLL_PARTS.LEG_L0:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage / 2, weaponType, impulse, weap);
                    thisDamage = thisDamage - thisDamage / 2;
                    if (!m_legL1.isDead && thisDamage > 0)
                    {
                        DealDamage((int)RAGDOLL_PARTS.LEG_L1, thisDamage, weaponType, impulse, false, weap);
                        thisDamage = 0;
                    }
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    break;
            // Lower leg: 15% goes to the trunk and the rest stays here, then the upper leg gets a
            // zero-damage call. That call forwards nothing and, with its damage at 0, doesn't
            // recurse back here, which ends the back-and-forth between the two cases.
            case (int)RAGDOLL_PARTS.LEG_L1:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    DealDamage((int)RAGDOLL_PARTS.LEG_L0, 0, weaponType, impulse, false, weap);
                    break;
            // Same split as LEG_L0, for the right leg.
            case (int)RAGDOLL_PARTS.LEG_R0:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage / 2, weaponType, impulse, weap);
                    thisDamage = thisDamage - thisDamage / 2;
                    if (!m_legR1.isDead && thisDamage > 0)
                    {
                        DealDamage((int)RAGDOLL_PARTS.LEG_R1, thisDamage, weaponType, impulse, false, weap);
                        thisDamage = 0;
                    }
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    break;
            case (int)RAGDOLL_PARTS.LEG_R1:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    DealDamage((int)RAGDOLL_PARTS.LEG_R0, 0, weaponType, impulse, false, weap);

                    break;
            // Upper arm: thisDamage /= 2 leaves the same half as the subtraction form in the leg
            // cases, so arms split like legs, half to the upper arm and half to the lower arm
            // while it is alive.
            case (int)RAGDOLL_PARTS.HAND_L0:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage / 2, weaponType, impulse, weap);
                    thisDamage /= 2;
                    if (!m_armL1.isDead && thisDamage > 0)
                    {
                        DealDamage((int)RAGDOLL_PARTS.HAND_L1, thisDamage, weaponType, impulse, false, weap);
                        thisDamage = 0;
                    }
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    break;
            case (int)RAGDOLL_PARTS.HAND_L1:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    DealDamage((int)RAGDOLL_PARTS.HAND_L0, 0, weaponType, impulse, false, weap);
                    break;
            case (int)RAGDOLL_PARTS.HAND_R0:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage / 2, weaponType, impulse, weap);
                    thisDamage /= 2;
                    if (!m_armR1.isDead && thisDamage > 0)
                    {
                        DealDamage((int)RAGDOLL_PARTS.HAND_R1, thisDamage, weaponType, impulse, false, weap);
                        thisDamage = 0;
                    }
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    break;
            case (int)RAGDOLL_PARTS.HAND_R1:
                    bodyDamage = damage * SOME_BODY_DAMAGE_MUL;
                    DealDamage((int)RAGDOLL_PARTS.BODY0, bodyDamage, weaponType, impulse, true, weap);
                    thisDamage = damage - bodyDamage;
                    part.TakeDamage(thisDamage, weaponType, impulse, weap);
                    DealDamage((int)RAGDOLL_PARTS.HAND_R0, 0, weaponType, impulse, false, weap);
                    break;
        }

        // Achievement progress gets the ratio of total damage to total max health after every
        // call, recursive ones included, so a single hit reports several times. For example, 8050
        // damage in play mode gives 0.5.
        float newTotalDamage = GetTotalDamage();
        Achievement102.Progress(newTotalDamage / total);


        return newTotalDamage - oldTotalDamage;
    }

    /// <summary>
    /// Maps a RAGDOLL_PARTS value to its field; any other value gives null.
    /// </summary>
    public RagdollPart GetPartByType(int partType)
    {
        switch(partType)
        {
            case (int)RAGDOLL_PARTS.HEAD: return m_head;
            case (int)RAGDOLL_PARTS.BODY0: return m_body0;
            case (int)RAGDOLL_PARTS.BODY1: return m_body1;
            case (int)RAGDOLL_PARTS.BODY2: return m_body2;
            case (int)RAGDOLL_PARTS.LEG_L0: return m_legL0;
            case (int)RAGDOLL_PARTS.LEG_L1: return m_legL1;
            case (int)RAGDOLL_PARTS.LEG_R0: return m_legR0;
            case (int)RAGDOLL_PARTS.LEG_R1: return m_legR1;
            case (int)RAGDOLL_PARTS.HAND_L0: return m_armL0;
            case (int)RAGDOLL_PARTS.HAND_L1: return m_armL1;
            case (int)RAGDOLL_PARTS.HAND_R0: return m_armR0;
            case (int)RAGDOLL_PARTS.HAND_R1: return m_armR1;
        }

        return null;
    }

    /// <summary>
    /// Sums max health over all twelve parts, dead ones included, and truncates to int: 16100 in
    /// play mode, 80500 in sandbox.
    /// </summary>
    public int GetTotalHealth()
    {
        float h = 0;

        for(int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            h += m_arrPartOfRagdoll[i].GetMaxHealth();
        }

        return (int)h;
    }

    /////////////////////////////////////////////

    public float GetBodyMaxHealth() { return m_body0.GetMaxHealth() + m_body1.GetMaxHealth() + m_body2.GetMaxHealth(); }
    /// <summary>
    /// These grouped accessors read the parts' pools directly. The body's max health is 4800 in
    /// play mode and 24000 in sandbox.
    /// </summary>
    public float GetCurrBodyHealth() {
        return m_body0.GetCurrHealth() + m_body1.GetCurrHealth() + m_body2.GetCurrHealth();
    }

    public float GetHeadMaxHealth() { return m_head.GetMaxHealth(); }
    public float GetCurrHeadHealth() { 
        return m_head.GetCurrHealth();
    }

    /// <summary>
    /// The whole left arm is the upper plus the lower segment, 2100 max in play mode.
    /// </summary>
    public float GetLHandMaxHealth() { return m_armL0.GetMaxHealth() + m_armL1.GetMaxHealth(); }
    public float GetCurrLHandHealth() {
        return m_armL0.GetCurrHealth() + m_armL1.GetCurrHealth();
    }

    public float GetLLeg0MaxHealth() { return m_legL0.GetMaxHealth(); }
    public float GetLLeg1MaxHealth() { return m_legL1.GetMaxHealth(); }
    public float GetCurrLLeg0Health() {
        return m_legL0.GetCurrHealth();
    }
    public float GetCurrLLeg1Health() {
        return m_legL1.GetCurrHealth();
    }


    public float GetRHand0MaxHealth() { return m_armR0.GetMaxHealth(); }
    public float GetRHand1MaxHealth() { return m_armR1.GetMaxHealth(); }

    /// <summary>
    /// The right arm also has a combined reading; legs are read per segment only.
    /// </summary>
    public float GetCurrRHandHealth() {
        return m_armR0.GetCurrHealth() + m_armR1.GetCurrHealth();
    }

    public float GetCurrRHand0Health() {
        return m_armR0.GetCurrHealth();
    }
    public float GetCurrRHand1Health() {
        return m_armR1.GetCurrHealth();
    }

    public float GetLHand0MaxHealth() { return m_armL0.GetMaxHealth(); }
    public float GetLHand1MaxHealth() { return m_armL1.GetMaxHealth(); }


    public float GetCurrLHand0Health() {
        return m_armL0.GetCurrHealth();
    }
    public float GetCurrLHand1Health() {
        return m_armL1.GetCurrHealth();
    }

    public float GetRLeg0MaxHealth() { return m_legR0.GetMaxHealth(); }
    public float GetRLeg1MaxHealth() { return m_legR1.GetMaxHealth(); }

    public float GetCurrRLeg0Health() {
        return m_legR0.GetCurrHealth();
    }
    public float GetCurrRLeg1Health() {
        return m_legR1.GetCurrHealth();
    }
    //////////////////////////////////////

    public float GetTotalDamage()
    {
        // Sums GetDamage over every part, dead ones included, so the total doesn't drop when a
        // limb is torn off. DealDamage compares this before and after a hit.
        float damage = 0f;

        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            damage += m_arrPartOfRagdoll[i].GetDamage();
        }

        return damage;
    }
    
    /// <summary>
    /// Moves alive parts so that body0 lands on _pos and every other part keeps its current offset
    /// from body0. For example, a hand 1 unit left of body0 goes to _pos + (-1, 0).
    /// </summary>
    public void SetPosition(Vector2 _pos)
    {
        Vector2 dif = new Vector2();

        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            dif = m_body0.GetPosition() - m_arrNotDeadPartOfRagdoll[i].GetPosition();

            m_arrNotDeadPartOfRagdoll[i].rigidbody.MovePosition(_pos - dif);
        }
    }

    public bool isOnRocket
    {
        get { return m_isOnRocket; }
        set { m_isOnRocket = value; }
    }

    public bool isInDeathRay
    {
        get { return m_isInDethRay; }
        set { m_isInDethRay = value; }
    }

    public bool isOnStake
    {
        get { return m_isOnStake; }
        set { m_isOnStake = value; }
    }

    /// <summary>
    /// Counts nested hooks: two true sets followed by one false leave it true, and the second false
    /// clears it. A false with no hook outstanding is ignored.
    /// </summary>
    public bool isOnHook
    {
        get { return m_isOnHook; }
        set 
        {
            if (value)
            {
                m_isOnHook = value;
                m_countHook++;
            }
            else if(m_countHook > 0)
            {
                m_countHook--;
                if (m_countHook == 0)
                {
                    m_isOnHook = value;
                }
            } 
        }
    }


    public GameObject rocket
    {
        get { return m_rocket; }
        set { m_rocket = value; }
    }

    public GameObject deathRay
    {
        get { return m_deathRay; }
        set { m_deathRay = value; }
    }


    

   

   
    /// <summary>
    /// Halts the alive parts and leaves their drag at 20 so they stay damped; Unfreez or
    /// UnfreezForFireFatality set drag back to 0.
    /// </summary>
    public void Stop()
    {
        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            m_arrNotDeadPartOfRagdoll[i].rigidbody.velocity = new Vector2(0f, 0f);
            m_arrNotDeadPartOfRagdoll[i].rigidbody.angularVelocity = 0f;
            m_arrNotDeadPartOfRagdoll[i].rigidbody.angularDrag = 0f;
            m_arrNotDeadPartOfRagdoll[i].rigidbody.drag = 20f;
        }
    }

    /// <summary>
    /// Resets drag on every part, dead ones included.
    /// </summary>
    public void Unfreez()
    {
        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            m_arrPartOfRagdoll[i].rigidbody.drag = 0f;
        }
    }


    /// <summary>
    /// Like Unfreez, but it also frees positions, on every part including dead ones.
    /// </summary>
    public void UnfreezForFireFatality()
    {
        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
                m_arrPartOfRagdoll[i].rigidbody.drag = 0f;
                m_arrPartOfRagdoll[i].UnfreezPos();
        }
    }

    /// <summary>
    /// The shock decal for all twelve parts is spawned only when entering shock; repeated calls
    /// just restart the alive parts' shock until StopShock clears the flag. Each part's position,
    /// rotation and dead flag go to the decal manager, but only alive parts get StartShock.
    /// </summary>
    public void StartShock(float initTime)
    {
        if(!m_inShock)
        {
            m_decalManager.SpawnRagdollShockDecal(m_head.transform.position, m_head.transform.rotation, m_head.isDead,
                                                  m_body0.transform.position, m_body0.transform.rotation, m_body0.isDead,
                                                  m_armL0.transform.position, m_armL0.transform.rotation, m_armL0.isDead,
                                                  m_armL1.transform.position, m_armL1.transform.rotation, m_armL1.isDead,
                                                  m_armR0.transform.position, m_armR0.transform.rotation, m_armR0.isDead,
                                                  m_armR1.transform.position, m_armR1.transform.rotation, m_armR1.isDead,
                                                  m_legL0.transform.position, m_legL0.transform.rotation, m_legL0.isDead,
                                                  m_legL1.transform.position, m_legL1.transform.rotation, m_legL1.isDead,
                                                  m_legR0.transform.position, m_legR0.transform.rotation, m_legR0.isDead,
                                                  m_legR1.transform.position, m_legR1.transform.rotation, m_legR1.isDead);
        }

        m_inShock = true;

        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++ )
        {
            m_arrNotDeadPartOfRagdoll[i].StartShock(initTime);
        }
    }
    /// <summary>
    /// Shocks every part, dead ones included, without a decal. It also sets m_inShock, so a later
    /// StartShock skips its decal.
    /// </summary>
    public void AllPartsStartShock(float time)
    {
        m_inShock = true;

        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            m_arrPartOfRagdoll[i].StartShock(time);
        }
    }

    public void StopShock()
    {
        m_inShock = false;
    }


    public Vector3 GetPos()
    {
        return m_body0.transform.position;
    }

    /// <summary>
    /// Burns only the parts collected by TurnOnFatality; before any fatality the list is empty and
    /// this does nothing.
    /// </summary>
    public void StartBurn()
    {
        for (int i = 0; i < m_fireFatalityBurnList.Count; i++)
        {
            m_fireFatalityBurnList[i].StartBurn(0f);   
        }
    }


    /// <summary>
    /// Deactivates the three body segments and everything beneath them, including the number that
    /// SetId finds under body0.
    /// </summary>
    public void HideBody()
    {
        SetActiveRecursively(m_body0.gameObject, false);
        SetActiveRecursively(m_body1.gameObject, false);
        SetActiveRecursively(m_body2.gameObject, false);
    }

    public static void SetActiveRecursively(GameObject obj, bool active)
    {
        obj.gameObject.SetActive(active);
        foreach (Transform child in obj.transform)
            SetActiveRecursively(child.gameObject, active);
    }

    /// <summary>
    /// Releases the four parts frozen in Init, moves the whole hierarchy to the ragdoll layer, and
    /// arms the round-end check in Update with fresh timers.
    /// </summary>
    public void Drop()
    {
        m_body0.UnfreezPos();
        m_head.UnfreezPos();
        m_armL0.UnfreezPos();
        m_armR0.UnfreezPos();
        BaseWeapon.SetLayerRecursively(gameObject, "ragdoll");

        m_timeSinceLastDamage = 0f;
        m_timeSincePosChanged = 0f;
        m_roundEnded = false;
    }

    /// <summary>
    /// Unparents an attached "mine(Clone)" child so it isn't destroyed along with the ragdoll. Only
    /// direct children of each part are searched, and only the first match per part.
    /// </summary>
    private void OnDestroy()
    {
        for(int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            Transform mine = m_arrPartOfRagdoll[i].gameObject.transform.FindChild("mine(Clone)");
            if (mine != null)
            {
                mine.parent = null;
            }
        }
    }

    /// <summary>
    /// Requires body/body0/number with a RagdollNumber component.
    /// </summary>
    public void SetId(int i)
    {
        transform.Find("body").Find("body0").Find("number").GetComponent<RagdollNumber>().UpdateNumber(i);
    }

    /// <summary>
    /// The count is clamped to 12 (the part count) and to 0 on exit, so unmatched enter or exit
    /// calls cannot push it out of range.
    /// </summary>
    public void PartEnterWater()
    {
        m_partsInWater++;

        if(m_partsInWater > m_arrPartOfRagdoll.Count)
        {
            m_partsInWater = m_arrPartOfRagdoll.Count;
        }
    }

    public void PartExitWater()
    {
        m_partsInWater--;

        if(m_partsInWater < 0)
        {
            m_partsInWater = 0;
        }
    }

    public int GetInWaterParts()
    {
        return m_partsInWater;
    }

    /// <summary>
    /// Each call plays the effect and raises the nesting count. Gravity is zeroed on every part,
    /// dead ones included, only on the first call.
    /// </summary>
    public void ZeroG()
    {
        m_zeroGEffect.Play();

        if (m_zeroG == 0)
        {
            for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
            {
                m_arrPartOfRagdoll[i].rigidbody.gravityScale = 0f;
            }
        }

        m_inZeroG = true;
        Achievement112.Start();
        m_zeroG++;
        print("m_zeroG: " + m_zeroG);
    }

    /// <summary>
    /// Each call raises the holder count, so OutGravityGun must be called once per SetInGravityGun.
    /// </summary>
    public void SetInGravityGun()
    {
        m_inGravityGun = true;
        m_inGravityGuns++;
        Achievement57.Start();
    }

    /// <summary>
    /// The flags and achievements are cleared only when the count reaches exactly zero.
    /// </summary>
    public void OutGravityGun()
    {
        m_inGravityGuns--;

        if (m_inGravityGuns == 0)
        {
            m_inGravityGuns = 0;
            m_inGravityGun = false;
            Achievement58.Stop();
            Achievement57.Stop();
        }
    }

    /// <summary>
    /// Undoes one ZeroG call; extra calls are clamped at zero.
    /// </summary>
    public void ReduceZeroG()
    {
        m_zeroG--;
        print("m_zeroG: " + m_zeroG);
        if (m_zeroG <= 0)
        {
            m_zeroG = 0;
            m_inZeroG = false;
          
            Achievement112.Stop();
        }

        if (m_zeroG == 0)
        {
            // m_inZeroG was just cleared above, so the gravity-gun flag alone decides whether
            // parts regain gravity. If a gun still holds the ragdoll, their scale stays at 0.
            if(!GetInGravityGun() && !GetInZeroG())
            {
                for(int i = 0; i < m_arrPartOfRagdoll.Count; i++)
                {
                    m_arrPartOfRagdoll[i].rigidbody.gravityScale = 1f;
                }
            }

            // Dead parts regain gravity and lose their drag regardless, so detached limbs fall
            // even while a gravity gun holds the rest.
            for(int i = 0; i < m_arrPartOfRagdoll.Count; i++)
            {
                if(m_arrPartOfRagdoll[i].isDead)
                {
                    m_arrPartOfRagdoll[i].rigidbody.gravityScale = 1f;
                    m_arrPartOfRagdoll[i].rigidbody.drag = 0f;
                }
            }


            m_zeroGEffect.Stop();
            Achievement111.Stop();
        }
    }

    /// <summary>
    /// Pending damage is reported in batches by Update, not here.
    /// </summary>
    public void IncDamageOnThisUpdate(float val)
    {
        m_damageOnThisUpdate += val;
    }

    /// <summary>
    /// A fatality is created only when exactly three parts are alive: those three are marked for
    /// StartBurn, and the first goes to FatalityManager. In every case the alive list is cleared,
    /// and m_inFatality makes DealDamage return 0 from then on.
    /// </summary>
    public void TurnOnFatality(int weaponType, GameObject weap)
    {
        m_inFatality = true;
        if (m_arrNotDeadPartOfRagdoll.Count == 3)
        {
            m_fireFatalityBurnList.Add(m_arrNotDeadPartOfRagdoll[0]);
            m_fireFatalityBurnList.Add(m_arrNotDeadPartOfRagdoll[1]);
            m_fireFatalityBurnList.Add(m_arrNotDeadPartOfRagdoll[2]);
            m_fatalityManager.Create(weaponType, m_arrNotDeadPartOfRagdoll[0], weap);
        }

        m_arrNotDeadPartOfRagdoll.Clear();
    }

    /// <summary>
    /// Counts alive parts only, and is true exactly when three remain, the same condition
    /// TurnOnFatality checks. After a fatality empties the list it returns false.
    /// </summary>
    public bool IsKilled()
    {
        if (m_arrNotDeadPartOfRagdoll.Count == 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gives each body segment a random horizontal impulse with x in [-1, 1].
    /// </summary>
    public void ShadeForBuletality()
    {
        const float mul = 0.5f;
        Vector2 v0 = new Vector2(UnityEngine.Random.Range(-1f, 1f), 0f);
        Vector2 v1 = new Vector2(UnityEngine.Random.Range(-1f, 1f), 0f);
        Vector2 v2 = new Vector2(UnityEngine.Random.Range(-1f, 1f), 0f);

        m_body0.SetImpuls(v0);
        m_body1.SetImpuls(v1);
        m_body2.SetImpuls(v2);
    }

    public void UnfreezAllPartsPos()
    {
        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            m_arrPartOfRagdoll[i].UnfreezPos();
        }
    }

    /// <summary>
    /// Destroys the joint on every part, dead ones included.
    /// </summary>
    public void BreakApart()
    {
        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            m_arrPartOfRagdoll[i].DestroyJoint();
        }
    }


    public void SetOnSpikes(bool flag)
    {
        m_isOnSpikes = flag;
    }


    public bool IsOnSpikes()
    {
        return m_isOnSpikes;
    }


    public bool inFatality
    {
        get { return m_inFatality; }
    }


    public void SetInBlackhole(bool flag)
    {
        m_inBlackhole = flag;
    }

    public bool IsInBlackhole()
    {
        return m_inBlackhole;
    }

    public bool IsBurning()
    {
        return m_body0.IsInBurn();
    }

    /// <summary>
    /// Iterates a snapshot, so parts removed from the alive list while damage is applied, for
    /// example through SetAsDead, don't shift the indices. Damage goes straight to TakeDamage,
    /// without DealDamage's spreading, timers or fatality check.
    /// </summary>
    public void AllAlivePartsTakeDamage(float dmg, int weaponType, Vector2 impulse, GameObject weap)
    {
        List<RagdollPart> parts = new List<RagdollPart>(m_arrNotDeadPartOfRagdoll);
        for (int i = 0; i < parts.Count; i++)
        {
            // A fatality empties the alive list: the parts left take no more damage.
            if (m_arrNotDeadPartOfRagdoll.Contains(parts[i]))
                parts[i].TakeDamage(dmg, weaponType, impulse, weap);
        }
    }

    /// <summary>
    /// Freezes only alive parts, each for the given time.
    /// </summary>
    public void FreezAllParts(float time)
    {
        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            m_arrNotDeadPartOfRagdoll[i].StartFreez(time);
        }

        Achievement113.Start();
    }

    public bool GetInZeroG()
    {
        return m_inZeroG;
    }
    public bool GetInGravityGun()
    {
        return m_inGravityGun;
    }

    public bool IsInWater()
    {
        if(m_partsInWater > 0)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// True if any alive part is burning; burning dead parts are ignored, unlike IsBurning, which
    /// checks body0 alone.
    /// </summary>
    public bool IsOnFire()
    {
        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            if (m_arrNotDeadPartOfRagdoll[i].IsInBurn())
            {
                return true;
            }
        }

        return false;
    }

    public bool IsFrozen()
    {
        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            if (m_arrNotDeadPartOfRagdoll[i].IsFrozen())
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Share of all twelve parts in poison, dead ones included; for example, 3 poisoned parts give
    /// 0.25.
    /// </summary>
    public float GetPoisonPrc()
    {
        int c = 0;

        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            if(m_arrPartOfRagdoll[i].IsInPoison()) c++;
        }

        return (float)c/(float)m_arrPartOfRagdoll.Count;
    }


    /// <summary>
    /// Starts acid on alive parts strictly closer than radius to pos.
    /// </summary>
    public void PutOnPoison(Vector3 pos, float radius)
    {
        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            float dist = Vector3.Distance(pos, m_arrNotDeadPartOfRagdoll[i].GetPosition());
            if (dist < radius)
            {
                m_arrNotDeadPartOfRagdoll[i].StartAcid(0f);
            }
        }
    }


    public void PlaySoundHitOfWall(bool isFrozen, float volumeJump)
    {
        WeaponSound.PlayRagdollHit(_audioSource, isFrozen, volumeJump);
    }
    

    public void CreateIceSpark(Vector3 pos)
    {
        GameObject.Instantiate(m_iceSparksPrefab, pos, new Quaternion());
    }

    public void PlayAcidSound()
    {
        WeaponSound.PlayAcidHit(_audioSource, 1f);
    }


    /// <summary>
    /// Number of parts that called PlayFireIdle without a matching StopFireIdle.
    /// </summary>
    private int _countFireingParts = 0;
    private bool _playFireIdleNow = false;

    /// <summary>
    /// Only the first burning part starts the idle fire sound; later ones just raise the count.
    /// </summary>
    public void PlayFireIdle()
    {
        _countFireingParts++;

        if(!_playFireIdleNow)
        {
            _playFireIdleNow = true;
            SoundManager.PlayRagdollIdleFire(true, _countFireingParts);
        }
    }
    
    /// <summary>
    /// The sound stops only when the last burning part stops; extra calls are clamped at zero.
    /// </summary>
    public void StopFireIdle()
    {
        _countFireingParts--;

        if(_countFireingParts < 0)
        {
            _countFireingParts = 0;
        }

        if(_countFireingParts == 0 && _playFireIdleNow)
        {
            _playFireIdleNow = false;
            SoundManager.PlayRagdollIdleFire(false, _countFireingParts);
        }
    }


    /// <summary>
    /// True only when every one of the twelve parts is dead; with an empty list, before Init, it
    /// also returns true.
    /// </summary>
    public bool isDead()
    {
        bool isRagdollDead = true;
        for (int i = 0; i < m_arrPartOfRagdoll.Count; i++)
        {
            if (m_arrPartOfRagdoll[i].isDead == false)
            {
                isRagdollDead = false;
                break;
            }
        }
        return isRagdollDead;
    }

}
