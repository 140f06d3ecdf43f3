/*
 * A water-pool weapon. Fish are spawned per level and sent to attack whenever a ragdoll part
 * enters the pool's trigger, and their remaining ammo is summed for progress. The child Water
 * object calls back for splashes, drag and upward force, while this class tracks parts in the
 * water unless they are blacklisted. Fish stop attacking once the last part leaves. A child camera
 * renders into a texture shown on the water, the water's blood tint rises each frame while
 * fishOnRagdoll is positive, and BuildingMode resets fish, lists, blood, splashes and lighting for
 * the next round.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterPool : BaseWeapon
{
    [Space(10)]
    [SerializeField]
    int m_fishCount = 5;
    /// <summary>
    /// Player parts inside the trigger. Each enter adds an entry and each exit removes one.
    /// </summary>
    List<GameObject> m_arrPartOnWater = new List<GameObject>();
    List<GameObject> m_arrFish = new List<GameObject>();
    /// <summary>
    /// Parts ignored on enter. An entry is removed when its part exits, and the list is cleared
    /// when the pool empties or BuildingMode runs.
    /// </summary>
    List<GameObject> m_blackList = new List<GameObject>();
    [Range(0, 10)]
    [SerializeField]
    float m_speedInWater = 1;
    [SerializeField]
    GameObject m_fishPref;
    [SerializeField]
    GameObject m_splash;
    int m_currentAttackPart;
    List<ParticleSystem> m_arrSplashes = new List<ParticleSystem>();
    DecalManager m_bloodManager;
    /// <summary>
    /// Copied from the base m_attackDelay in Start and exposed through fishAttackDelay.
    /// </summary>
    float m_fishAttackDelay;
    Water m_water;
    int m_fishOnRagdoll;
    /// <summary>
    /// Number of Update steps the blood tint takes to climb from 0 to 1.
    /// </summary>
    int m_timeToblood;
    ParticleSystem m_lighting;
    [SerializeField]
    float m_waterPush;
    float m_blookCoof;
    RenderTexture m_renderTexture;

    protected override void Start()
    {
        base.Start();
        m_water = transform.Find("water").gameObject.GetComponent<Water>();
        m_lighting = transform.Find("water").Find("lighting").gameObject.GetComponent<ParticleSystem>();
        m_lighting.Stop();
        m_fishAttackDelay = m_attackDelay;

        // Created here and destroyed in OnDestroy. The child camera draws into it, and it replaces
        // the water renderer's main texture.
        m_renderTexture = new RenderTexture(256, 256, 20);
        transform.Find("Camera").GetComponent<Camera>().targetTexture = m_renderTexture;
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        transform.Find("water").gameObject.GetComponent<MeshRenderer>().material.mainTexture = m_renderTexture;

        // Reads m_arrFish[0], so a fish must exist by now. Example: ammo 10 and delay 0.5 give
        // floor(10 * 0.5 * 60) = 300 steps.
        m_timeToblood = Mathf.FloorToInt(m_arrFish[0].GetComponent<Fish>().ammo * m_fishAttackDelay * 60);
    }

    /// <summary>
    /// Level 1 rebuilds with the current m_fishCount, which is 5 unless an earlier level 2 set 10.
    /// Level 2 rebuilds with 10, and other levels only store m_lvl.
    /// </summary>
    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        switch (m_lvl)
        {
            case 1:
                DestroyFish();
                CreateFish();
                break;
            case 2:
                m_fishCount = 10;
                DestroyFish();
                CreateFish();
                break;
        }
    }

    protected override void Update()
    {
        base.Update();
        UpdateWater();
        UpdateSplash();
        UpdateBlood();
        Achievement69.Progress(AmmoPrc());
    }

    /// <summary>
    /// Indices restart at 0, so DestroyFish is expected to run first.
    /// </summary>
    void CreateFish()
    {
        for (int i = 0; i < m_fishCount; i++)
        {
            m_arrFish.Add(Instantiate(m_fishPref));
            m_arrFish[m_arrFish.Count - 1].GetComponent<Fish>().index = i;
            m_arrFish[m_arrFish.Count - 1].GetComponent<Fish>().SetRenderOffset(string.Empty, i, true);
            m_arrFish[m_arrFish.Count - 1].transform.parent = transform;
        }
    }

    void DestroyFish()
    {
        for (int i = 0; i < m_arrFish.Count; i++)
        {
            Destroy(m_arrFish[i]);
            m_arrFish[i] = null;
        }
        m_arrFish.Clear();
    }

    void OnDestroy()
    {
	    DestroyFish();
	    Destroy(m_renderTexture);
    }

    public override void PlayMode()
    {
        base.PlayMode();
        // Assumes every fish carries the first fish's ammo: 5 fish with 20 each give 100.
        m_maxAmmo = m_arrFish.Count * m_arrFish[0].GetComponent<Fish>().ammo;
        m_ammo = m_maxAmmo;
    }

    public override void BuildingMode()
    {
        base.BuildingMode();

        for (int i = 0; i < m_arrFish.Count; i++)
        {
            m_arrFish[i].GetComponent<Fish>().PlayMode();
        }

        StopAttack();
        m_arrPartOnWater.Clear();
        m_blackList.Clear();
        ResetFish();
        m_water.SetBlood(0);
        m_blookCoof = 0;
        m_fishOnRagdoll = 0;
        // The update clause i--, i++ leaves i at 0, so each pass destroys and removes the first
        // splash until the list is empty.
        for (int i = 0; i < m_arrSplashes.Count; i--, i++)
        {
            Destroy(m_arrSplashes[i].gameObject);
            m_arrSplashes[i] = null;
            m_arrSplashes.RemoveAt(i);
        }
        m_lighting.Stop();
    }

    protected override void OnTriggerEnter2D(Collider2D _collider)
    {
        base.OnTriggerEnter2D(_collider);
        if (_collider.gameObject.tag == "Player")
        {
            if (m_blackList.IndexOf(_collider.gameObject) >= 0)
            {
                return;
            }

            m_arrPartOnWater.Add(_collider.gameObject);
            // Every entering part sends all fish to attack again, even when other parts are
            // already in the water.
            AttackRagdoll();
            SetGravity(_collider.gameObject.GetComponent<RagdollPart>(), true);
        }
    }

    void OnTriggerExit2D(Collider2D _collider)
    {
        if (_collider.gameObject.tag == "Player")
        {
            m_arrPartOnWater.Remove(_collider.gameObject);

            m_blackList.Remove(_collider.gameObject);
            SetGravity(_collider.gameObject.GetComponent<RagdollPart>(), false);

            // Only when the last part leaves do the fish stop and the blacklist reset.
            if (m_arrPartOnWater.Count == 0)
            {
                StopAttack();
                m_blackList.Clear();
            }
        }
    }

    void UpdateWater()
    {
    }

    void AttackRagdoll()
    {
        for (int i = 0; i < m_arrFish.Count; i++)
        {
            m_arrFish[i].GetComponent<Fish>().Attack();
        }
    }

    void StopAttack()
    {
        for (int i = 0; i < m_arrFish.Count; i++)
        {
            m_arrFish[i].GetComponent<Fish>().StopAttack();
        }
    }

    /// <summary>
    /// Spent fraction over all fish: 20 left out of 50 gives 1 - 0.4 = 0.6. With no fish both sums
    /// are 0 and the result is NaN.
    /// </summary>
    float AmmoPrc()
    {
        float ammo = 0, maxAmmo = 0;
        for (int i = 0; i < m_arrFish.Count; i++)
        {
            ammo += m_arrFish[i].GetComponent<Fish>().ammo;
            maxAmmo += m_arrFish[i].GetComponent<Fish>().GetMaxAmmo();
        }
        float prc = ammo / maxAmmo;
        prc = 1 - prc;
        return prc;
    }

    void ResetFish()
    {
        for (int i = 0; i < m_arrFish.Count; i++)
        {
            m_arrFish[i].GetComponent<Fish>().Reset();
        }
    }

    public List<GameObject> arrRogdollPartOnWater
    {
        get
        {
            return m_arrPartOnWater;
        }
    }

    public List<GameObject> blackList
    {
        get
        {
            return m_blackList;
        }
    }

    protected override void Attack(RagdollPart _part, float distance)
    {
        base.Attack(_part, distance);
    }

    public float fishAttackDelay
    {
        get
        {
            return m_fishAttackDelay;
        }
    }

    public void AttackRagdoll(RagdollPart _part, float distance)
    {
		if(_part.isDead)
		{
			return;
		}

		Attack (_part, distance);

        bool frozen = _part.GetRagdoll().IsFrozen();
        bool hot = _part.GetRagdoll().IsOnFire();
        // The achievements fire only when exactly one of frozen and on fire holds.
        if (!hot && frozen)
            Achievement70.TrigerCold(this.gameObject);
        if (hot && !frozen)
            Achievement70.TrigerFire(this.gameObject);

        // The int overload yields 0..359 degrees, the blood spray's angle from +x.
        float rand = Random.Range(0, 360);

        Vector3 dir = LightingSegment.SetAngle(new Vector3(1, 0, 0), rand);
        m_bloodManager.SpawnMinigunBlood(_part.transform.position, dir);
        SoundManager.PlayPiranhas(1);
    }

    void SetGravity(RagdollPart _part, bool _inWater)
    {
    }

    public void AddForcePartsInWater(Rigidbody2D _body)
    {
        // Repeated every physics step from Water.OnTriggerStay2D, so the push keeps acting while
        // the part stays in the water.
        _body.AddForce(new Vector3(0, m_waterPush, 0));
    }

    public void SpeedDownInWater(Rigidbody2D _body, bool _inWater)
    {
        if (_inWater)
        {
            _body.drag = m_speedInWater;
        }
        else
        {
            // Exit sets drag to 0, not to its value before entering.
            _body.drag = 0;
        }
    }

    /// <summary>
    /// Raycasts from the body along the pool's normalized position and snaps the hit to the nearest
    /// side of the box spanning x..x + 3 and y - 3..y around the pool, rotating the splash to face
    /// out of that side. Example: a hit at (x + 1, y + 0.2) moves to (x + 1, y) with the default
    /// rotation.
    /// </summary>
    public void CreateSplash(Rigidbody2D _body)
    {
        GameObject splash = Instantiate(m_splash);
        m_arrSplashes.Add(splash.GetComponent<ParticleSystem>());

        SoundManager.PlayWaterSplash(1);

        RaycastHit2D hit = Physics2D.Raycast(_body.position, transform.position.normalized);
        Vector3 topPos = hit.point;

        if (hit.point.y > transform.position.y && hit.point.x > transform.position.x)
        {
            if (hit.point.x < transform.position.x + 3)
            {
                topPos.y = transform.position.y;
            }
        }
        splash.transform.eulerAngles = new Vector3(-90, 90, 0);
        if (hit.point.y < transform.position.y - 3 && hit.point.x > transform.position.x)
        {
            if (hit.point.x < transform.position.x + 3)
            {
                splash.transform.eulerAngles = new Vector3(90, -90, -270);
                topPos.y = transform.position.y - 3;
            }
        }
        if (hit.point.x < transform.position.x && hit.point.y < transform.position.y && hit.point.y > transform.position.y - 3)
        {
            splash.transform.eulerAngles = new Vector3(0, -90, -270);
            topPos.x = transform.position.x;
        }
        if (hit.point.x > transform.position.x + 3 && hit.point.y < transform.position.y && hit.point.y > transform.position.y - 3)
        {
            splash.transform.eulerAngles = new Vector3(0, 90, 270);
            topPos.x = transform.position.x + 3;
        }
        splash.transform.position = topPos;
    }

    void UpdateSplash()
    {
        for (int i = 0; i < m_arrSplashes.Count; i++)
        {
            if (!m_arrSplashes[i].IsAlive())
            {
                Destroy(m_arrSplashes[i].gameObject);
                m_arrSplashes[i] = null;
                m_arrSplashes.RemoveAt(i);
                // Steps back so the element that shifts into slot i is not skipped.
                i--;
            }
        }
    }

    public int fishOnRagdoll
    {
        get
        {
            return m_fishOnRagdoll;
        }
        set
        {
            m_fishOnRagdoll = value;
        }
    }

    /// <summary>
    /// Adds 1 / m_timeToblood per frame while fishOnRagdoll is positive and the blend is below 1.
    /// With 300 that takes 300 frames, and the last step may overshoot 1 slightly. Only
    /// BuildingMode lowers it back to 0.
    /// </summary>
    void UpdateBlood()
    {
        if (m_fishOnRagdoll > 0)
        {
            if (m_blookCoof < 1)
            {
                m_blookCoof += (1f / m_timeToblood);
                m_water.SetBlood(m_blookCoof);
            }
        }
    }

    public ParticleSystem lighting
    {
        get
        {
            return m_lighting;
        }
    }

    public Water water
    {
        get
        {
            return m_water;
        }
    }
}
