/*
 * Minigun weapon. Start finds its body parts, hides the laser sight and prepares a shared sleeve
 * container. Each attack shoots, sprays blood along the last aim, plays the sound and triggers the
 * animation, and the state returns to IDLE when AttackEnded reports the animation finished.
 * CreateSleeve ejects shell casings into the container. Update removes dead casings and refreshes
 * the ammo bar, and BuildingMode clears every casing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MiniganFake : BaseWeapon
{
    [Space(10)]
    [SerializeField] GameObject m_sleevePref;

    GameObject m_ammoObj;
    protected SimpleProgressor m_progressor;

    Animator m_animator = null;

    /// <summary>
    /// Static, so the cap of 50 applies to the casings of all miniguns together.
    /// </summary>
    static int m_maxCountOfSleeves = 50;

    static List<GameObject> m_arrSleeves = new List<GameObject>();

    DecalManager m_bloodManager = null;

    GameObject m_laser;

    /// <summary>
    /// Found by the name "miniganSleevesContaner" or created and kept across scene loads.
    /// </summary>
    GameObject m_sleevesContaner;

    protected override void Start()
    {
        // m_weaponObj and the laser sight are set before base.Start runs.
        m_weaponObj = gameObject.transform.Find("miniguntop").gameObject;

        m_laser = m_weaponObj.transform.Find("body").Find("uzi_lazer").gameObject;
        m_laser.SetActive(false);

        base.Start();

        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();

        m_animator = m_weaponObj.transform.Find("body").gameObject.GetComponent<Animator>();
        m_attackEnded = m_weaponObj.transform.Find("body").GetComponent<AttackEnded>();

        m_progressor = m_weaponObj.transform.Find("body").Find("progressor").GetComponent<SimpleProgressor>();

        CreateMiniganSleeveContaner();
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        switch (m_lvl)
        {
            case 1:
                break;

            case 2:
                // Level 2 multiplies base damage by 1.3 and turns on the laser sight.
                m_damage = m_baseDamage * 1.3f;

                m_laser.SetActive(true);
                m_gridElement.SetMyPlacementMode (GridData.zoneAllForBoss);

                break;
        }

        m_grid.SetZonesVisible(true);
    }

    protected override void UpdateShotAnim()
    {
        base.UpdateShotAnim();

        // Resets the flag so the next attack can report its own end.
        if (m_attackEnded.IsEnded()) {
            m_attackEnded.Reset ();
            ChangeState(GameState.IDLE);
        }

    }

    public override void FatalityWaitMode()
    {
        base.FatalityWaitMode();
    }

    protected override void Update()
    {
        base.Update();

        // The index steps back after RemoveAt so the element that moves into slot i is still
        // checked.
        for (int i = 0; i < m_arrSleeves.Count; i++) {
            Sleeve sl = m_arrSleeves[i].GetComponent<Sleeve>();
            if (sl.IsDead()) {
                Destroy(m_arrSleeves[i]);
                m_arrSleeves.RemoveAt(i);
                i--;
            }

        }

        m_progressor.SetVals(m_ammo, m_maxAmmo);
    }

    protected void OnShot()
    {
        WeaponSound.PlayMinigun(_audioSource, 1.0f);
        m_animator.SetTrigger("attack");
        
        // Firing the last round while mounted on the grid block counts toward the achievement.
        if (m_ammo == 0)
        {
            GameObject block = m_grid.GetBlock();
            if (block != null && gameObject.transform.parent == block.transform)
            {
                Achievement34.Progress(m_gridElement.GetWeaponType());
            }

        }
    }

    protected override void GoToIdle()
    {

        base.GoToIdle();
    }

    protected override float Follow(RagdollPart _part)
    {
        return FollowAsFireWeapon(_part);
    }

    protected override void Attack(RagdollPart _part, float distance)
    {
        Shot(_part, distance, true);

        // blood
        Vector3 dir = m_lastAim;
        float angle = LightingSegment.GetAngle(dir);
        dir = LightingSegment.SetAngle(dir, angle);

        m_bloodManager.SpawnMinigunBlood(_part.transform.position, dir);

        Achievement14.Start();

        OnShot();
    }

    public override void BuildingMode()
    {
        base.BuildingMode();

        ClearSleeves();

    }




    public void CreateSleeve()
    {
        GameObject sleeve = Instantiate(m_sleevePref);

        // At the cap, the oldest casing is destroyed, so the list goes back to 50 after the new
        // one is added.
        if (m_arrSleeves.Count == m_maxCountOfSleeves) {
            Destroy(m_arrSleeves[0]);
            m_arrSleeves.RemoveAt(0);
        } else {
        }
        m_arrSleeves.Add(sleeve);

        sleeve.transform.parent = m_sleevesContaner.transform;
        // The casing appears at the body's local (-0.5, 0, 0). The push direction runs from there
        // to the body origin, turned -90° about z and scaled to length 2, and the spin is a random
        // integer from 500 to 999.
        sleeve.transform.position = m_weaponObj.transform.Find("body").TransformPoint(new Vector3(-0.5f, 0, 0));

        Rigidbody2D rb = sleeve.GetComponent<Rigidbody2D>();

        float scale = 2.0f;
        Vector3 dir = m_weaponObj.transform.Find("body").TransformPoint(new Vector3(0, 0, 0)) - m_weaponObj.transform.Find("body").TransformPoint(new Vector3(-0.5f, 0, 0));
        dir = Quaternion.Euler(0, 0, -90) * dir;
        dir.Normalize();
        dir = dir * scale;
        rb.AddForce(dir, ForceMode2D.Impulse);
        rb.angularVelocity = UnityEngine.Random.Range(500, 1000);
    }

    /// <summary>
    /// Destroys every casing from every minigun, since the list is shared.
    /// </summary>
    void ClearSleeves()
    {
        if (m_arrSleeves.Count == 0) {
            return;
        }
        for (int i = 0; i < m_arrSleeves.Count; i++) {
            Destroy(m_arrSleeves[i]);
        }
        m_arrSleeves.Clear();

    }

    void CreateMiniganSleeveContaner()
    {
        m_sleevesContaner = GameObject.Find("miniganSleevesContaner");
        if (m_sleevesContaner == null) {
            m_sleevesContaner = new GameObject();
            m_sleevesContaner.name = "miniganSleevesContaner";
            DontDestroyOnLoad(m_sleevesContaner);
        }
    }

    public override void SetProgressorColorMoreAmmo()
    {
        m_progressor.SetBarColorMoreAmmo();
    }

    public override void SetProgressorColorGreen()
    {
        m_progressor.SetGreenBarColor();
    }

}
