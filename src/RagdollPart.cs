/*
 * Tracks health and timed burn, freeze, acid and shock effects for one part of the scene's
 * ragdoll, and turns collisions and weapon hits into damage. Start caches child particle systems,
 * sprites and animators, plus scene objects found by name, so those children and objects must
 * exist before it runs. Bullet and wall collisions report damage to Ragdoll.DealDamage along with
 * this part's type. TakeDamage, called from outside, subtracts health, starts an effect chosen by
 * weapon type, advances achievement counters and may mark the part dead. FixedUpdate runs the
 * effect timers, sends periodic damage back through the ragdoll and fades the overlay sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollPart : MonoBehaviour {

    /// <summary>
    /// Starting health. Start and Init copy it into m_maxHealth and m_realHealth, and TakeDamage
    /// then overwrites it with the remaining health.
    /// </summary>
    public float m_health = 100;

    private BaseGUI m_baseGUI;

    //  particle systems
    private ParticleSystem m_fire;
    private ParticleSystem m_fire2;
    private ParticleSystem m_lightening;
    private ParticleSystem m_blood;
    private ParticleSystem m_iceSparkle;
    private ParticleSystem m_poisonPart;

    //  joint
    private HingeJoint2D m_joint;

    //  health
    private float m_maxHealth;
    /// <summary>
    /// Health that TakeDamage subtracts from. It is clamped to 0, or held at 1 for the T_BODY_0
    /// part while the ragdoll is not yet killed.
    /// </summary>
    private float m_realHealth;

    //  dmg level
    private float m_bulletsDamage;
    /// <summary>
    /// Running total of shotgun and minigun damage. Passing 5% and then 20% of max health raises
    /// m_bulletsLevel from 0 to 1 and then to 2.
    /// </summary>
    private int m_bulletsLevel;
    /// <summary>
    /// Running total of water pool, axe and saw damage. It drives m_bladesLevel through the same 5%
    /// and 20% thresholds.
    /// </summary>
    private float m_bladesDamage;
    private int m_bladesLevel;

    //  death
    private bool m_isDead;

    //  conneted parts
    public List<GameObject> m_arrConnectedPart = new List<GameObject>();
    /// <summary>
    /// Filled in Start from m_arrConnectedPart, which is then set to null, so the inspector list is
    /// read only once.
    /// </summary>
    private List<RagdollPart> m_connectedPart = new List<RagdollPart>();

    //  references
    private Transform m_transform;
    private Rigidbody2D m_rigidbody;
    private Animator m_animator;
    private Animator m_bulletsAnim;
    private Animator m_bladesAnim;
    private SpriteRenderer m_burnSprite;    //  chenges transparent at burning
    private SpriteRenderer m_freezSprite;   //  chenges transparent at freezing
    private SpriteRenderer m_acidSprite;    //  chenges transparent at acid
    public List<Sprite> m_arrDamegedBullet = new List<Sprite>();    //  sprites for damage levels

    //  references
    private Ragdoll m_ragdoll;

    //  part tipes
    private int m_type;
    /// <summary>
    /// Part type ids. Init stores one and every DealDamage call sends it. SetDead keeps the hinge
    /// on the three body types and handles T_HEAD on its own.
    /// </summary>
    public const int T_HEAD     = 1;
    public const int T_ARM_L_0  = 2;
    public const int T_ARM_L_1  = 3;
    public const int T_ARM_R_0  = 4;
    public const int T_ARM_R_1  = 5;
    public const int T_BODY_0   = 6;
    public const int T_BODY_1   = 7;
    public const int T_BODY_2   = 8;
    public const int T_LEG_L_0  = 9;
    public const int T_LEG_L_1  = 10;
    public const int T_LEG_R_0  = 11;
    public const int T_LEG_R_1  = 12;

    //  weapon damage

    //  poison
    private bool m_inAcid;
    /// <summary>
    /// The effect timers count up from their start value until they pass the MAX constant, so a
    /// smaller start means a longer effect. For example, acid started from 0 lasts 3 s, and from 2
    /// it lasts 1 s.
    /// </summary>
    private float m_acidTime = 3;
    private float m_acidDamageTime;
    private const float ACID_DAMAGE_DELAY = 0.3f;
    private const float ACID_DAMAGE = 0.8f;

    //  freez
    private bool m_inFreez;
    private float m_freezTime = 5;
    /// <summary>
    /// Freeze overlay alpha. It rises by 2 per second while frozen, falls by 2 per second
    /// otherwise, and is clamped to 0 to 1.
    /// </summary>
    private float m_freezForce;
    private float m_freezDamageTime;
    private const float MIN_FREEZ_TIME = 0.1f;
    private const float MAX_FREEZ_TIME = 5;
    private const float MAX_ACID_TIME = 3;
    private const float FREEZ_DAMAGE_DELAY = 0.8f;
    private const float FREEZ_DAMAGE = 1f;

    //  burn
    private float MAX_MIN_BURN = 0.35f;
    /// <summary>
    /// Lowest alpha the burn sprite fades back to while the part is not burning.
    /// </summary>
    private float m_minBurn;
    private float m_burnTime = 3;
    private float m_burnDamageTime;
    private bool m_inBurn;
    private const float MAX_BURN_TIME = 3;
    private const float MIN_BURN_TIME = 0.3f;
    private const float BURN_DAMAGE_DELAY = 0.25f;
    private const float BURN_DAMAGE = 1.3f;
    /// <summary>
    /// Burn overlay alpha. It rises by 0.2 per second while burning, up to 1, and falls by 0.2 per
    /// second down to m_minBurn otherwise.
    /// </summary>
    private float m_burnSpriteAlpha;

    //  shock
    private float m_shockTime = 3;
    private float m_shockDamageTime;
    private bool m_inShock;
    private const float MAX_SHOCK_TIME = 3;
    private const float MIN_SHOCK_TIME = 1f;
    private const float SHOCK_DAMAGE = 1f;
    private const float SHOCK_DAMAGE_DELAY = 1f;

    //  other
    private int m_damageLvl;
    private bool m_deathBloodStarted;
    
    /// <summary>
    /// Hinge limits saved in Start. StartFreez pins the hinge at its current angle, and StopFreez
    /// puts these limits back.
    /// </summary>
    private JointAngleLimits2D m_jointLimits;

    private GUIManager m_guiManager;
    private DamagesManager m_damagesManager;

    void Start()
    {
        // Seeds both health values from the serialized m_health. A later Init call sets them
        // again.
        m_realHealth = m_health;
        m_maxHealth = m_health;

        m_transform = gameObject.transform;
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        // These scene objects are found by name, so a missing one makes GetComponent throw a
        // NullReferenceException.
        m_damagesManager = GameObject.Find("DamagesManager").GetComponent<DamagesManager>();
        Game game = GameObject.Find("Game").GetComponent<Game>();
        m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();

        //  conneted parts
        for(int i = 0; i < m_arrConnectedPart.Count; ++i)
        {
            m_connectedPart.Add(m_arrConnectedPart[i].GetComponent<RagdollPart>());
        }
        m_arrConnectedPart = null;

        //  particle systems
        if (transform.Find("fire"))
        {
            m_fire = transform.Find("fire").GetComponent<ParticleSystem>();
            m_fire2 = transform.Find("fire_2").GetComponent<ParticleSystem>();
        }
        m_iceSparkle = transform.Find("ice_sparks").GetComponent<ParticleSystem>();
        // Ice, poison and blood particles start stopped so that the effect methods and SetDead can
        // play them when needed.
        m_iceSparkle.Stop();
        m_poisonPart = transform.Find("poison_part").GetComponent<ParticleSystem>();
        m_poisonPart.Stop();
        m_lightening = transform.Find("lighting").GetComponent<ParticleSystem>();
        m_blood = transform.Find("blood").GetComponent<ParticleSystem>();
        m_blood.Stop();

        //  affects on damage
        m_animator = GetComponent<Animator>();
        m_bulletsAnim = transform.Find("bullets").GetComponent<Animator>();
        m_bladesAnim = transform.Find("blades").GetComponent<Animator>();

        m_burnSprite = transform.Find("fire_img").GetComponent<SpriteRenderer>();   //  burn sprite
        // m_burnSpriteAlpha is still 0 at this point, so the burn overlay starts transparent.
        SetBurnSpriteAlpha(m_burnSpriteAlpha);
        m_freezSprite = transform.Find("ice").GetComponent<SpriteRenderer>();       //  freez sprite 
        m_acidSprite = transform.Find("poison").GetComponent<SpriteRenderer>();     //  acid sprite

        m_baseGUI = GameObject.Find("BaseGUI").GetComponent<BaseGUI>();
        m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();

        //  needed for deactivating 
        StopBurn();
        StopShock();

        m_joint = GetComponent<HingeJoint2D>();
        // Parts without a HingeJoint2D skip all joint handling in the freeze code.
        if (m_joint)
        {
            m_jointLimits = m_joint.limits;
        }
    }

    /// <summary>
    /// Overrides the health that Start took from m_health. Max health becomes the new value, and
    /// the damage levels are measured against it.
    /// </summary>
    public void Init(float health, int type)
    {
        m_health = health;
        m_type = type;
        m_realHealth = m_health;
        m_maxHealth = m_health;
    }

    public void StartAcid(float initialAcidTime)
    {
        // Particles and the achievement update happen only when acid first starts. A repeated call
        // only lowers the timer and refreshes the sprite.
        if (!m_inAcid)
        {
            if (m_poisonPart && m_poisonPart.isStopped)
            {
                m_poisonPart.Play();
            }
            m_inAcid = true;
            Achievement93.Progress(m_ragdoll.GetPoisonPrc());
        }

        // A smaller initialAcidTime lengthens the effect, and a larger one is ignored.
        if(initialAcidTime < m_acidTime)
        {
            m_acidTime = initialAcidTime;
        }

        // Every hit shows the acid sprite fully opaque again. Resetting the tick means the next
        // acid damage comes a full 0.3 s later.
        m_acidSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        m_acidDamageTime = 0;
    }

    //  for inner use
    private void StopAcid()
    {
        if (m_poisonPart && !m_poisonPart.isStopped)
        {
            m_poisonPart.Stop();
        }
        // The acid sprite is left visible here and fades in FixedUpdate at 1 alpha per second.
        m_inAcid = false;
    }
    
    public void StartFreez(float initialFreezTime)
    {
        if (!m_inFreez)
        {
            if (m_iceSparkle)
            {
                if (m_iceSparkle.isStopped || !m_inFreez)
                {
                    m_iceSparkle.Play();
                }
            }
            m_inFreez = true;

            // Locks the limb by setting both hinge limits to the current angle, so it holds its
            // pose until StopFreez restores m_jointLimits.
            if(m_joint)
            {
                JointAngleLimits2D limits = new JointAngleLimits2D();
                limits.max = m_joint.jointAngle;
                limits.min = m_joint.jointAngle;

                m_joint.limits = limits;
            }
        }
        
        // As with acid, a smaller start time extends the freeze.
        if(initialFreezTime < m_freezTime)
        {
            m_freezTime = initialFreezTime;
        }
    }

    //  for inner use
    private void StopFreez()
    {
        if(m_iceSparkle && !m_iceSparkle.isStopped)
        {
            m_iceSparkle.Stop();
        }
        m_inFreez = false;
        Achievement58.Stop();
        

        if (m_joint)
        {
            m_joint.limits = m_jointLimits;
        }

        Achievement113.Stop();
        // A new freeze waits a full 0.8 s before its first damage tick.
        m_freezDamageTime = 0;
    }

    public void StartBurn(float initialBurnTime)
    {
        if (!m_inBurn)
        {
            if (m_fire)
            {
                if (m_fire.isStopped || !m_inBurn)
                {
                    m_fire.Play();
                    m_fire2.Play();
                }
            }
            m_inBurn = true;

            // Each fresh burn raises the fade floor, so repeated burns leave the burn sprite
            // partly visible, up to 0.35.
            m_minBurn += 0.05f;
            if(m_minBurn > MAX_MIN_BURN)
            {
                m_minBurn = MAX_MIN_BURN;
            }

            m_ragdoll.PlayFireIdle();
        }

        // Only a smaller value takes effect. StopBurn resets the timer to 3, so after a stop,
        // StartBurn(2.7) burns for about 0.3 s and StartBurn(0) burns for 3 s.
        if (initialBurnTime < m_burnTime)
        {
            m_burnTime = initialBurnTime;
        }
    }

    //  for inner use
    public void StopBurn()
    {
        if (m_fire && !m_fire.isStopped)
        {
            m_fire.Stop();
            m_fire2.Stop();
        }
        m_inBurn = false;
        // Resetting to MAX_BURN_TIME lets the next StartBurn argument, which is below 3, set the
        // duration.
        m_burnTime = MAX_BURN_TIME;
        m_burnDamageTime = 0;

        m_ragdoll.StopFireIdle();
    }

    public void StartShock(float initTime)
    {
        // Nothing happens without a lighting particle system. During an ongoing shock, a new call
        // changes neither the timer nor the animator.
        if (m_lightening && !m_inShock)
        {
            if (m_lightening.isStopped)
            {
                m_lightening.Play();
            }

            m_inShock = true;

            if(initTime < m_shockTime)
            {
                m_shockTime = initTime;
            }

            // The in_shock animator flag stays set until StopShock clears it.
            m_animator.SetBool("in_shock", true);
        }
    }

    //  for inner use
    public void StopShock()
    {
        // Without a lighting particle system, the whole stop is skipped, including the animator
        // flag and the ragdoll call.
        if (m_lightening)
        {
            if (!m_lightening.isStopped)
            {
                m_lightening.Stop();
            }



            m_inShock = false;

            m_ragdoll.StopShock();

            m_animator.SetBool("in_shock", false);

            m_shockDamageTime = 0;
        }
    }

    //  gui stuff
    public float GetMaxHealth() { return m_maxHealth; }
    /// <summary>
    /// TakeDamage keeps m_health equal to m_realHealth, so this is the damage taken since the last
    /// Init or Start.
    /// </summary>
    public float GetDamage() { return m_maxHealth - m_health; }
    public float GetCurrHealth() { return m_realHealth; }

    private int UpdateDamageLevel()
    {
        // For example, 50 of 100 health gives 0.5, which is below 0.99 and 0.66, so the level is
        // 2. At 20 health the level is 3. With zero max health the ratio is NaN or infinite and
        // the level stays 0.
        float prc = m_health / m_maxHealth;
        int level = 0;

        if(prc < 0.99f)
        {
            level = 1;
        }

        if(prc < 0.66f)
        {
            level = 2;
        }

        if(prc < 0.33f)
        {
            level = 3;
        }

        // The animator is updated only when the level rises.
        if(level > m_damageLvl)
        {
            m_damageLvl = level;
            m_animator.SetInteger("damage_level", m_damageLvl);
        }

        // Returns the level for the current health, which can be lower than the stored
        // m_damageLvl. TakeDamage ignores the result.
        return level;
    }

    void FixedUpdate()
    {
            //  burn effect
            if (m_inBurn)
            {
                //  slows freeze effect

                if (m_inFreez)
                {
                    // Burning adds twice the step here, and the freeze block below adds one more.
                    // A burning part therefore thaws three times as fast, so a freeze from 0 ends
                    // in about 1.7 s.
                    m_freezTime += Time.deltaTime * 2;
                }
                
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so these rates are
                // per second of game time.
                m_burnSpriteAlpha += (Time.deltaTime / 5);    //  5 = time for increasing
                m_burnTime += Time.deltaTime;
                m_burnDamageTime += Time.deltaTime;

                if (m_burnSpriteAlpha > 1)
                {
                    m_burnSpriteAlpha = 1;
                }

                // Subtracting the delay instead of zeroing keeps leftover time, so ticks average
                // one every 0.25 s. At 1.3 damage per tick that is 5.2 damage per second.
                if (m_burnDamageTime > BURN_DAMAGE_DELAY)
                {
                    m_burnDamageTime -= BURN_DAMAGE_DELAY;
                    m_ragdoll.DealDamage(m_type, BURN_DAMAGE, PlacementGrid.PERIODIC_FIRE, new Vector2(0, 1), false, null);
                }
                    

                if (m_burnTime > MAX_BURN_TIME) //  check life time
                {
                    StopBurn();
                }
            }
            else
            {
                // When not burning, the overlay fades toward the floor that StartBurn has built
                // up, not toward 0.
                m_burnSpriteAlpha -= (Time.deltaTime / 5);    //  5 = time for decreasing
                if(m_burnSpriteAlpha < m_minBurn)
                {
                    m_burnSpriteAlpha = m_minBurn;
                }
            }

            //  freez effect
            if (m_inFreez)
            {
                m_freezTime += Time.deltaTime;
                m_freezForce += Time.deltaTime * 2;
                m_freezDamageTime += Time.deltaTime;

                // One damage every 0.8 s gives about 1.25 freeze damage per second.
                if (m_freezDamageTime > FREEZ_DAMAGE_DELAY)
                {
                    m_freezDamageTime -= FREEZ_DAMAGE_DELAY;
                    m_ragdoll.DealDamage(m_type, FREEZ_DAMAGE, PlacementGrid.PERIODIC_ICE, new Vector2(0, 1), false, null);
                }

                // m_freezForce clamps after the stop check, so the overlay keeps its alpha this
                // step and fades in later steps.
                if (m_freezTime > MAX_FREEZ_TIME)
                {
                    StopFreez();
                }

                if (m_freezForce > 1)
                {
                    m_freezForce = 1;
                }
            }
            else
            {
                m_freezForce -= Time.deltaTime * 2;
                if (m_freezForce < 0)
                {
                    m_freezForce = 0;
                }
            }

            //  acid effect
            if (m_inAcid)
            {
                m_acidTime += Time.deltaTime;
                m_acidDamageTime += Time.deltaTime;

                // The damage check below still runs in the step that acid ends. At 0.8 per 0.3 s,
                // acid deals about 2.7 damage per second.
                if (m_acidTime > MAX_ACID_TIME)
                {
                    StopAcid();
                }

                if (m_acidDamageTime > ACID_DAMAGE_DELAY)
                {
                    m_acidDamageTime -= ACID_DAMAGE_DELAY;
                    m_ragdoll.DealDamage(m_type, ACID_DAMAGE, PlacementGrid.PERIODIC_ACID, new Vector2(0, 1), false, null);
                }
            }
            else if (m_acidSprite.color.a > 0)
            {
                // With no acid, the sprite fades at 1 alpha per second after StartAcid set it
                // opaque.
                m_acidSprite.color = new Color(1, 1, 1, m_acidSprite.color.a - Time.deltaTime);
            }

        // The freeze and burn overlays are written every step, whether or not their effect is
        // active.
        m_freezSprite.color = new Color(1.0f, 1.0f, 1.0f, m_freezForce);

        SetBurnSpriteAlpha(m_burnSpriteAlpha);

        //  shock effect
        if (m_inShock)
        {
            m_shockTime += Time.deltaTime;
            m_shockDamageTime += Time.deltaTime;
            
            // One tick per second of 1 damage while the shock lasts.
            if (m_shockDamageTime > SHOCK_DAMAGE_DELAY)
            {
                m_shockDamageTime -= SHOCK_DAMAGE_DELAY;
                m_ragdoll.DealDamage(m_type, SHOCK_DAMAGE, PlacementGrid.PERIODIC_SHOCK, new Vector2(0, 1), false, null);
            }
            if(m_shockTime > MAX_SHOCK_TIME)
            {
                StopShock();
                m_ragdoll.StopShock();
            }
        }
    }

    public Vector3 GetPosition()
    {
        // Without a Rigidbody2D this returns the origin. The Vector2 position widens to a Vector3
        // with z of 0.
        if (m_rigidbody)
        {
            return m_rigidbody.position;
        }
        return new Vector3(0, 0, 0);
    }

    public void SetImpuls(Vector2 _impuls)
    {
        m_rigidbody.AddForce(_impuls, ForceMode2D.Impulse);
    }

    public void ResetSpeed()
    {
        m_rigidbody.velocity = Vector2.zero;
    }

    public bool isDead
    {
        get { return m_isDead; }
    }

    public Rigidbody2D rigidbody
    {
        get { return m_rigidbody; }
    }

    public List<RagdollPart> connectedPart
    {
        get { return m_connectedPart; }
    }

    void OnCollisionEnter2D(Collision2D _collision)
    {
        bool collIsWall = false;

        if (_collision.gameObject.tag == "bullet")
        {
            BulletStat bulletStat = _collision.gameObject.GetComponent<BulletStat>();
            if(bulletStat == null)
            {
                return;
            }
            
            // Clearing m_isActive on first contact means a bullet that touches several parts
            // damages only the first one.
            if (!bulletStat.m_isActive)
            {
                return;
            }

            bulletStat.m_isActive = false;

            // The direction runs from the bullet toward this part and is normalized, then scaled
            // by the bullet's impulse for both the push and the damage direction.
            Vector2 impulse = (GetPosition() - _collision.gameObject.transform.position);
            impulse.Normalize();
            SetImpuls(impulse * bulletStat.m_impulse);
            m_ragdoll.DealDamage(m_type, bulletStat.m_damage, bulletStat.m_type, impulse * bulletStat.m_impulse, false, null);
        }
        
        else if (_collision.gameObject.tag == "saw")
        {
            if (!m_isDead)
            {
                Achievement14.Stop();
            }
            
            // Saw contacts deal no damage here. They only lead to the wall-hit sound below.
            collIsWall = true;
        }

        else if (_collision.gameObject.tag == "walls" && !m_isDead)
        {
            //  achivements
            Achievement14.Stop();
            Achievement17.Reset();
            Achievement25.Stop();
            Achievement42.Reset();
            Achievement81.Stop();

            Vector3 vel = m_rigidbody.velocity;

            float velMagnitude = vel.magnitude;

            // Wall hits deal 1 damage only above speed 2.7. Slower touches just play the sound.
            if (velMagnitude > 2.7f)
            {
                //  check damage
                float dmg = 1;

                if(WallManager.fakeWall != null)
                {
                    // The shared fakeWall is moved to the centre of the contacted collider before
                    // it is passed as the damage source.
                    WallManager.fakeWall.transform.position = _collision.collider.bounds.center;
                }

                // Spawned blocks are matched by their clone name and passed as the source
                // themselves.
                if(_collision.gameObject.name == "block(Clone)")
                {
                    m_ragdoll.DealDamage(m_type, dmg, PlacementGrid.BLOCK, new Vector2(0, 1), false, _collision.gameObject);
                }
                else
                {
                    m_ragdoll.DealDamage(m_type, dmg, PlacementGrid.WALLS_WEAPONS, new Vector2(0, 1), false, WallManager.fakeWall);
                }

                GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnAllBlood(transform.position, vel, 1, true, true);
            }

            collIsWall = true;
             
            //  spawn ice sparks     
            if(velMagnitude > 2.5f && m_inFreez)
            {
                m_ragdoll.CreateIceSpark(transform.position);
            }
        }

        if(collIsWall)
        {
            float vel = m_rigidbody.velocity.magnitude;
            // Speed divided by 3 and clamped to 0 to 1, so speed 1.5 gives 0.5 and speed 3 or more
            // gives 1.
            float v = Mathf.Clamp(vel / 3, 0, 1);
            m_ragdoll.PlaySoundHitOfWall(IsFrozen(), v);
        }
    }

    void SetDamegedSprite()
    {
    }

    void SetDead(int weaponType)
    {
        // Blood plays only on the first death, but the ragdoll is told on every call.
        if (!m_isDead)
        {
            m_blood.Play();
        }

        m_isDead = true;

        m_ragdoll.SetAsDead(this);

        if(m_type == T_HEAD)
        {
            if(weaponType == PlacementGrid.AXE)
            {
                Achievement22.Progress();
            }

            SoundManager.UnderwaterEffect(false);
        }

        // Body parts keep their hinge. Head and limb hinges are disabled, which frees those parts
        // from the joint.
        if(m_type != T_BODY_0 &&
           m_type != T_BODY_1 &&
           m_type != T_BODY_2 &&
           gameObject.GetComponent<HingeJoint2D>())
        {
            gameObject.GetComponent<HingeJoint2D>().enabled = false;
        }

        // Outside zero gravity, a dead part falls under full gravity with no drag.
        if (!m_ragdoll.GetInZeroG())
        {
            m_rigidbody.drag = 0;
            m_rigidbody.gravityScale = 1;
        }
    }

    public void DestroyJoint()
    {
        if(gameObject.GetComponent<HingeJoint2D>())
        {
            gameObject.GetComponent<HingeJoint2D>().enabled = false;
        }
    }


    public int GetPartType(){ return m_type; }

    public void TakeDamage(float _damage, int weaponType, Vector2 impulse, GameObject weap)
    {
        //  for dead parts, if damage way to much
        if (m_isDead)
        {
            return;
        }

        m_realHealth -= _damage;
        SetDamegedSprite();

        if (m_realHealth <= 0)
        {
            // Overkill is removed so that later code counts only the health actually lost. For
            // example, 30 damage on 10 health leaves m_realHealth at -20 and _damage at 10.
            _damage += m_realHealth;    //  return negative value to up damage value

            m_realHealth = 0;

            bool isDeadByDamage = true;

            //  check fattality
            if(m_type == T_BODY_0)
            {
                if (m_ragdoll.IsKilled())
                {
                    m_ragdoll.TurnOnFatality(weaponType, weap);
                }
                else
                {
                    // T_BODY_0 cannot die before the ragdoll is killed. It stays at 1 health, and
                    // the reduced damage still counts.
                    m_realHealth = 1; //  protecnt body from damage at ragdoll alive
                    isDeadByDamage = false;
                }
            }

            if (m_inFreez)
            {
                Achievement115.Progress();
            }

            if(m_inAcid)
            {
                Achievement95.Progress();
            }

            if(isDeadByDamage)
            {
                SetDead(weaponType);
            }
        }

        // Syncs m_health, which GetDamage and UpdateDamageLevel read.
        m_health = m_realHealth;
        m_guiManager.AddDamageStreak(_damage);

        if(m_ragdoll.IsInBlackhole())
        {
            Achievement45.Progress(_damage);
        }

        if(m_ragdoll.IsFrozen())
        {
            Achievement114.Progress(_damage);
        }

        Achievement121.Progress(_damage);
        Achievement122.Progress(_damage);
        Achievement123.Progress(_damage);
        Achievement124.Progress(_damage);
        Achievement125.Progress(_damage);
        Achievement126.Progress(_damage);
        Achievement127.Progress(_damage);


        if (m_ragdoll.isOnHook)
        {
            Achievement54.Progress(_damage);
        }

        m_baseGUI.OnWeaponAttack(weaponType);

        //  weapons stuff
        switch (weaponType)
        {
            case PlacementGrid.ACID:
                // Start time 0 gives the full 3 s of acid.
                StartAcid(0);
                break;

            case PlacementGrid.SHOTGUN:
            case PlacementGrid.MINIGUN:

                if(weaponType == PlacementGrid.MINIGUN)
                {
                    Achievement13.Progress(_damage);
                }

                m_bulletsDamage += _damage;
                // Both checks can pass in one hit. With 100 max health, more than 5 damage reaches
                // level 1, and more than 20 reaches level 2 straight away.
                if (m_bulletsDamage > m_maxHealth * 0.05f && m_bulletsLevel == 0)
                {
                    m_bulletsLevel = 1;
                    m_bulletsAnim.SetInteger("bullets", m_bulletsLevel);
                }
                if (m_bulletsDamage > m_maxHealth * 0.2f && m_bulletsLevel == 1)
                {
                    m_bulletsLevel = 2;
                    m_bulletsAnim.SetInteger("bullets", m_bulletsLevel);
                }
                break;

            case PlacementGrid.WATER_POOL:
            case PlacementGrid.AXE:
            case PlacementGrid.SAW:
                m_bladesDamage += _damage;
                if (m_bladesDamage > m_maxHealth * 0.05f && m_bladesLevel == 0)
                {
                    m_bladesLevel = 1;
                    m_bladesAnim.SetInteger("blades", m_bladesLevel);
                }
                if (m_bladesDamage > m_maxHealth * 0.2f && m_bladesLevel == 1)
                {
                    m_bladesLevel = 2;
                    m_bladesAnim.SetInteger("blades", m_bladesLevel);
                }
                break;
            
            case PlacementGrid.DEATHRAY:
                // From a reset timer, 3 × 0.8 = 2.4 gives about a 0.6 s burn.
                StartBurn(MAX_BURN_TIME * 0.8f);
                break;

            case PlacementGrid.FIREGUN:
                {
                    if (m_ragdoll.IsOnSpikes())
                    {
                        Achievement37.Progress(_damage);
                    }

                    Achievement38.Progress(_damage);

                    Firegun fg = weap.GetComponent<Firegun>();
                    // Level 2 gives a full 3 s burn. Other levels pass 2.7, which is about 0.3 s
                    // from a reset timer.
                    if (fg.GetLevel() == 2)
                    {
                        StartBurn(0);
                    }
                    else
                    {
                        StartBurn(MAX_BURN_TIME * 0.9f);
                    }
                }
                break;

            case PlacementGrid.BLACKHOLE:
                {
                    Blackhole bh = weap.GetComponent<Blackhole>();
                    if (bh.GetLevel() == 2)
                    {
                        StartBurn(MAX_BURN_TIME * 0.8f);
                    }
                }
                break;

            case PlacementGrid.DISCO:
                Achievement79.Progress(_damage);
                StartBurn(MAX_BURN_TIME * 0.9f);
                break;

            case PlacementGrid.LASER:
            case PlacementGrid.MINI_LASER:
                StartBurn(MAX_BURN_TIME * 0.9f);
                break;

            case PlacementGrid.LIGHTNING:
                {
                    Tesla tesla = weap.GetComponent<Tesla>();
                    if(tesla.GetLevel() == 2)
                    {
                        // The shock starts through the ragdoll rather than on this part alone.
                        // Level 2 passes 0, and other levels pass 2.
                        m_ragdoll.StartShock(0);
                    }
                    else
                    {
                        m_ragdoll.StartShock(2f);
                    }
                    
                    Achievement55.Progress();
                }

                if (m_ragdoll.GetInWaterParts() > 0)
                {
                    Achievement53.Progress(_damage);
                }

                break;

        case PlacementGrid.ICEGUN:
            {
                icegun ice = weap.GetComponent<icegun>();
                if (ice.GetLevel() == 2)
                {
                    // Level 2 passes 0. Other levels pass 5 × 0.98 = 4.9.
                    m_ragdoll.FreezAllParts(0);
                }
                else
                {
                    m_ragdoll.FreezAllParts(MAX_FREEZ_TIME * 0.98f);
                }
            }
            
            if(m_ragdoll.GetInGravityGun())
            {
                Achievement58.Start();
            }

            break;
        }

        // Runs after the effects, so the ragdoll count and the damage level include this hit's
        // trimmed damage.
        m_ragdoll.IncDamageOnThisUpdate(_damage);
        UpdateDamageLevel();
    }

    public void StopRagdoll()
    {
        m_ragdoll.Stop();
    }

    public void SetBurnSpriteAlpha(float val)
    {
        // Keeps the sprite's RGB and changes only its alpha.
        m_burnSprite.color = new Color(m_burnSprite.color.r, m_burnSprite.color.g, m_burnSprite.color.b, val);
    }

    public void FixX()
    {
        // Replaces every other constraint, so rotation is left free.
        m_rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX;
    }

    //  for gravity gun
    public void FreezPos()
    {
        // Re-fetches the Rigidbody2D so these freeze calls work even before Start has cached it.
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        m_rigidbody.constraints = RigidbodyConstraints2D.FreezePosition;
    }

    public void FreezRotation()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        m_rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public void FreezAll()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        m_rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    public void UnfreezPos()
    {
        // Clears every constraint, including any rotation freeze set earlier.
        m_rigidbody.constraints = RigidbodyConstraints2D.None;
    }

    public void EnterWater()
    {
        m_ragdoll.PartEnterWater();
    }
    
    public void ExitWater()
    {
        m_ragdoll.PartExitWater();
    }

    public void SetGravityScale(float scale)
    {
        m_rigidbody.gravityScale = scale;
    }

    public void SetDrag(float drag)
    {
        m_rigidbody.drag = drag;
    }

    public Ragdoll GetRagdoll()
    {
        return m_ragdoll;
    }

    public bool IsInBurn()
    {
        return m_inBurn;
    }

    public bool IsFrozen()
    {
        return m_inFreez;
    }

    public bool IsInPoison()
    {
        return m_inAcid;
    }

    public void PlayAcidSound()
    {
        m_ragdoll.PlayAcidSound();
    }
}
