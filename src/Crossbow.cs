/*
 * Crossbow weapon that fires physics bolts at ragdoll parts and gets the ammo back when a bolt
 * lands on a living part. Start finds its animators, ammo progressor and the scene's bolt and
 * decal managers by child and object name, so those names must exist before the first shot. Attack
 * spends a bolt through OnShot, plays the shot animation and, at zero ammo, switches the bow to
 * its empty look. Each bolt holds a reference to this crossbow, and DealDamage applies the base
 * attack, returns the ammo and sprays blood. BuildingMode clears all bolts and restores the loaded
 * look.
 */
using UnityEngine;

public class Crossbow : BaseWeapon {

    [Space(20)]
    public GameObject m_bullet;

    Animator m_frontAnim;
    Animator m_backAnim;

    DecalManager m_decalManager;

    protected SimpleProgressor m_progressor;

    CrossbowBoltManager m_boltManager;

	protected override void Start()
	{
        base.Start();

        m_weaponObj = gameObject.transform.Find("arbalet").gameObject;
        m_frontAnim = m_weaponObj.transform.Find("move").Find("bow_front").gameObject.GetComponent<Animator>();
        m_backAnim = m_weaponObj.transform.Find("move").Find("bow_back").gameObject.GetComponent<Animator>();

        m_progressor = gameObject.transform.Find("arbalet").Find("move").Find("bow_back").Find("bow_part1").Find("progressor").GetComponent<SimpleProgressor>();
        m_boltManager = GameObject.Find("Managers").GetComponent<CrossbowBoltManager>();
        // The progressor shows ammo as m_ammo out of m_maxAmmo, and OnShot keeps it current after
        // each shot.
        m_progressor.SetVals(m_ammo, m_maxAmmo);
        m_decalManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
	}

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;
        // Only level 2 changes anything: a max-ammo multiplier of 1.5 and the zoneAllForBoss
        // placement mode. Other levels keep the defaults, and zones are shown for every level.
        switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                m_maxAmmoMultipler = 1.5f;
                m_gridElement.SetMyPlacementMode(GridData.zoneAllForBoss);
                break;
        }
        m_grid.SetZonesVisible(true, false);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    protected override float Follow(RagdollPart _part)
    {
        return FollowAsFireWeapon(_part);
    }

    protected override void Attack(RagdollPart _part, float distance)
    {
        OnShot(_part);
        m_frontAnim.SetTrigger("attack");
        m_backAnim.SetTrigger("attack");

        ChangeState(S_AIM);
        // OnShot has already decremented m_ammo, so this catches the shot that used the last bolt
        // and hides the loaded arrow.
        if (m_ammo == 0)
        {
            m_frontAnim.SetBool("ammoEmpty", true);
            m_backAnim.SetBool("ammoEmpty", true);
            m_frontAnim.gameObject.transform.Find("bow_arrow").gameObject.SetActive(false);
        }
    }

    void OnShot(RagdollPart _part)
    {
        GameObject _newBullet = Instantiate(m_bullet);
        _newBullet.name = "bolt";
        _newBullet.GetComponent<BoltCollision>().SetCrossbow(this);
        float _angle = GetAngle(gameObject.transform.position, _part.GetPosition());
        // The bolt spawns 1.2 units along the weapon's local x axis. Aim is the unit vector from
        // there to the part: an offset of (3, 4) gives (0.6, 0.8), a z rotation of about 53.1
        // degrees and a force of (960, 1280).
        _newBullet.transform.position = m_weaponObj.transform.TransformPoint(new Vector3(1.2f, 0, 0));
        _newBullet.transform.localScale = new Vector3(1, 1, 1);
        Vector2 _aim = new Vector2(_part.GetPosition().x - _newBullet.transform.position.x, _part.GetPosition().y - _newBullet.transform.position.y);
        _aim.Normalize();
        Vector3 _eulers = m_weaponObj.transform.localEulerAngles;
        _eulers.z = Mathf.Atan2(_aim.y, _aim.x) * Mathf.Rad2Deg;
        _newBullet.transform.eulerAngles = _eulers;
        _newBullet.GetComponent<Rigidbody2D>().AddForce(_aim * 1600);
        // Registering the bolt lets BuildingMode remove it later through ClearBolts.
        m_boltManager.AddBolt(_newBullet);
        m_ammo--;
        m_progressor.SetVals(m_ammo, m_maxAmmo);

		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.CROSSBOW_SHOOT, 1, true);
    }
    
    public override void PlayMode()
    {
        base.PlayMode();
    }

    public override void BuildingMode()
    {
        base.BuildingMode();
        m_boltManager.ClearBolts();
        m_frontAnim.SetBool("ammoEmpty", false);
        m_backAnim.SetBool("ammoEmpty", false);
        m_frontAnim.Play("arbalet_idle_front");
        m_backAnim.Play("arbalet_idle_back");
        m_frontAnim.gameObject.transform.Find("bow_arrow").gameObject.SetActive(true);
        // Shows a full bar while building, whatever the current ammo.
        m_progressor.SetVals(1, 1);
    }

    public void DealDamage(RagdollPart _part)
    {
        if (_part.isDead)
        {
            return;
        }
        base.Attack(_part, 0);
        ChangeState(S_AIM);
        // A bolt landing on a living part returns the ammo it cost, while hits on dead parts
        // return early without doing anything.
        m_ammo++;

        Vector3 _aim = m_lastAim;
        float _angle = LightingSegment.GetAngle(_aim);
        _aim = LightingSegment.SetAngle(_aim, _angle);

        m_decalManager.SpawnAllBlood(_part.transform.position, _aim, 1, true, true);
    }
}
