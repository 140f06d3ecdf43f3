/*
 * Mine weapon that explodes when a live ragdoll part touches its trigger outside the "build"
 * state. In center placement the touch sticks the mine to that part: after m_timeToStick it is
 * parented to the part, and after m_timeToSBoom Boom detaches it and calls Attack. In other
 * placements Attack runs at once. Attack deals explosion damage, hides the model, spawns the blast
 * and decals, and starts a timer after which Hide deactivates the object. PlayMode saves the pose
 * and finds the glow animator, BuildingMode restores the pose, and Update drives all timers each
 * frame.
 */
using UnityEngine;
using System;

public class Mine : BaseWeapon
{
    /// <summary>
    /// Shared by every mine: goes up when UpdateSteak parents a mine to a part, and down when Boom
    /// or BuildingMode detaches it.
    /// </summary>
    public static int m_countMineOnRagdol = 0;
    public static int m_countRemoveMine = 0;
    [Space(20)]
    [SerializeField] GameObject m_boomWallPref;
    [SerializeField] GameObject m_bommPref;
    public float m_impulseRadius = 3.0f;
    [Space(20)]
    public float m_impul = 0;
    /// <summary>
    /// Seconds between an attack and Hide deactivating the object.
    /// </summary>
    float m_timeToHide = 2.0f;
    /// <summary>
    /// Seconds a stuck mine rides on the part before Boom; counted by UpdateBoom from the trigger
    /// frame.
    /// </summary>
    float m_timeToSBoom = 1.0f;
    /// <summary>
    /// Pose captured in PlayMode and written back by BuildingMode, together with m_angle.
    /// </summary>
    Vector3 m_position = new Vector3();


    Vector3 m_angle = new Vector3();
    /// <summary>
    /// Set by Attack so the mine fires once per round; it also stops the follow glow, and
    /// BuildingMode clears it.
    /// </summary>
    bool m_worked = false;
    bool m_needHide = false;
    float m_currTimeToHide = 0.0f;
    GameObject m_boom = null;
    bool m_needBoom = false;
    float m_curTimeToBoom = 0.0f;
    /// <summary>
    /// Found in PlayMode under whichever model is active; until then it is null and Update skips
    /// the follow logic.
    /// </summary>
    Animator m_buttonAnim = null;
    bool m_following = false;


    bool m_stuck = false;
    bool m_needStick = false;
    float m_curTimeToStick = 0.0f;
    /// <summary>
    /// This short delay moves parenting out of the trigger callback and into UpdateSteak during
    /// Update.
    /// </summary>
    float m_timeToStick = 0.01f;
    GameObject m_bodyToStick = null;
    /// <summary>
    /// Whichever of "mineCenter" or "mine_holder" SetInCenter made active; Attack hides it, and
    /// Hide or ResetHide shows it again.
    /// </summary>
    GameObject m_currentMine = null;
    /// <summary>
    /// Starts at -1 so the first UpdatePlacement outside play compares against a value a real
    /// placement is unlikely to match and applies a layout.
    /// </summary>
    int m_prevPlacement = -1;

    private void Awake()
    {
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Level 1 keeps the default placement, level 2 uses mode 6, and level 3 allows all zones. Any
    /// other level changes nothing but still shows the zones.
    /// </summary>
    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        switch (m_lvl)
        {
            case 1:
                break;

            case 2:
                m_gridElement.SetMyPlacementMode(6);
                break;

            case 3:
                m_gridElement.SetMyPlacementMode(GridData.zoneAll);
                break;
        }

        m_grid.SetZonesVisible(true);
    }

    protected override void Update()
    {
        base.Update();

        // The timers and placement updates run in every state; only the follow glow below is
        // skipped in build.
        UpdateHide();
        UpdateSteak();
        UpdateBoom();
        UpdatePlacement();

        if (Game.state == "build")
            return;


        if (!m_buttonAnim || m_worked)
            return;

        // "follow" is set only when the radius state changes, and m_following remembers the last
        // value sent.
        if (m_isInFollowRadius) {
            if (!m_following) {
				m_buttonAnim.SetBool ("follow", true);
                m_following = true;
            }
                    
        } else {
            if (m_following) {
				m_buttonAnim.SetBool ("follow", false);
                m_following = false;
            }
        }

    }

    protected void OnShot()
    {
        float angle = 0;
        Vector2 normalVec = new Vector2(m_ragdoll.mainBody.GetPosition().x - gameObject.transform.position.x, m_ragdoll.mainBody.GetPosition().y - gameObject.transform.position.y);
        normalVec.Normalize();
        // Damage and impulse are centered on the radius renderer rather than the mine's pivot.
        Functions.ExplotionDamageAndImpulse(m_ragdoll, m_radiusRenderer.transform.position, m_impulseRadius, m_impul, m_damage, m_gridElement.GetWeaponType());

        Achievement15.Progress();
        SoundManager.PlayMineExplosion(1.0f);
        Achievement2.MineExploded();

    }

    /// <summary>
    /// Order matters: damage first, then the model is hidden and Hide scheduled, and m_worked is
    /// set before the blast is spawned. A stuck mine uses m_bommPref at local (0.22, -0.23, -1). A
    /// wall mine uses the other prefab, tilted by (z - 90) * -scale.x; for z = 180 that gives -90
    /// with scale.x 1 and 90 when mirrored.
    /// </summary>
    protected override void Attack(RagdollPart _part, float distance)
    {
        Shot(_part, distance, true);
        OnShot();
        m_currentMine.SetActive(false);
        m_needHide = true;

        GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnExplotionDecal(transform.position, 0.5f);

        // Local +X is turned into world space, scale included, so a mirrored mine sprays blood the
        // other way.
        Vector3 bloodDir = new Vector3 (1, 0, 0);
		bloodDir = transform.TransformVector (bloodDir);
        GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnMinigunBlood(_part.transform.position, bloodDir);
        Achievement3.Progress();

        m_worked = true;

        if (!GameSave.IsSteamAchievementOpened(0))
            GameSave.OpenSteamAchievement(0);


        if (m_stuck) {
            m_boom = Instantiate(m_bommPref);
            m_boom.transform.position = transform.TransformPoint (new Vector3 (0.22f, -0.23f, -1));
        } else {
            m_boom = Instantiate(m_boomWallPref);
            m_boom.transform.position = transform.TransformPoint (new Vector3 (0.35f, -0.25f, -1));
            m_boom.transform.eulerAngles = new Vector3 (m_boom.transform.eulerAngles.x, m_boom.transform.eulerAngles.y,
				(transform.eulerAngles.z - 90)*-transform.localScale.x);
        }

        // Down and down-up placements swap the horizontal ring for the vertical one.
        if (m_gridElement.GetMyPlacement() == GridData.zoneDownUp || m_gridElement.GetMyPlacement() == GridData.zoneDown)
        {
            m_boom.transform.Find("ringH").gameObject.SetActive(false);
            m_boom.transform.Find("ringV").gameObject.SetActive(true);
        }

        // If the blast killed the ragdoll, its main body gets an upward (0, 2) impulse and the
        // blast moves to the "fatality" layer.
        if (m_ragdoll.isDead()) {
			m_ragdoll.mainBody.SetImpuls (new Vector2 (0, 2));
            Functions.ChangeLayer(m_boom, "fatality");


        }
    }

    protected override void HideWeapon()
    {
        base.HideWeapon();
        gameObject.SetActive(false);
    }

    protected override void OnTriggerEnter2D(Collider2D _collider)
    {
        base.OnTriggerEnter2D(_collider);

        if (Game.state == "build")
            return;



        // Only live "Player" parts trigger a free, unstuck mine; a stuck mine sits on a part and so
        // ignores later contacts (a mine on a block face is the block's child and still free).
        if ( _collider.gameObject.tag == "Player" && !gameObject.GetComponentInParent<RagdollPart>() && !m_stuck && !_collider.gameObject.GetComponent<RagdollPart>().isDead) {
            // Center placement only marks the mine as stuck and queues parenting and the delayed
            // explosion. m_stuck then blocks every later contact until PlayMode clears it.
            if (m_gridElement.GetMyPlacement() == GridData.zoneCenter) {
                m_needStick = true;
                m_stuck = true;
                m_bodyToStick = _collider.gameObject;
                m_needBoom = true;
            } else {
                // Off center, m_worked stops a second contact from attacking again in the same
                // round.
                if (m_worked)
                    return;

                var part = _collider.gameObject.GetComponent<RagdollPart>();




                if (!part.isDead) {
                    Attack(part, 0);
                }

            }
        }

    }


    /// <summary>
    /// By now UpdateSteak has normally parented the mine to the part, so any parent decrements the
    /// shared counter. The mine is then unparented, its rotation set to z = 0, and the part it
    /// stuck to is attacked.
    /// </summary>
    void Boom() {
        float angle = 0;
        Vector3 pos = new Vector3();
        if (gameObject.transform.parent != null)
            m_countMineOnRagdol--;
        gameObject.transform.parent = null;

        gameObject.transform.eulerAngles = new Vector3(0, 0, angle);

        Attack(m_bodyToStick.GetComponent<RagdollPart>(), 0);
    }

    /// <summary>
    /// With the default delays, parenting (0.01 s) finishes long before the explosion (1.0 s), so
    /// the mine moves with the part for about a second.
    /// </summary>
    void UpdateBoom() {
        if (m_needBoom) {
            m_curTimeToBoom += Time.deltaTime;
            if (m_curTimeToBoom >= m_timeToSBoom) {
                m_curTimeToBoom = 0.0f;
                Boom();
                m_needBoom = false;
            }
        }
    }

    /// <summary>
    /// Once the delay passes, the mine becomes a child of the touched part and is counted as riding
    /// a ragdoll.
    /// </summary>
    void UpdateSteak() {
        if (m_needStick) {
            m_curTimeToStick += Time.deltaTime;

            if (m_curTimeToStick >= m_timeToStick) {
                m_needStick = false;
                m_curTimeToStick = 0.0f;
                gameObject.transform.parent = m_bodyToStick.transform;
                m_countMineOnRagdol++;
            }


        }
    }

    /// <summary>
    /// Runs m_timeToHide (2 s by default) after Attack set m_needHide.
    /// </summary>
    void UpdateHide() {
        if (m_needHide) {
            m_currTimeToHide += Time.deltaTime;
            if (m_currTimeToHide >= m_timeToHide) {
                Hide();
                m_needHide = false;
                m_currTimeToHide = 0.0f;
            }
        }
    }

    /// <summary>
    /// The model is shown again while the object is hidden, so reactivating it in BuildingMode
    /// brings back a visible mine.
    /// </summary>
    void Hide() {
        m_currentMine.SetActive(true);
        gameObject.SetActive(false);
        m_buttonAnim.SetBool ("follow", false);
    }

    /// <summary>
    /// Restores the pose saved in PlayMode; during "fatality" the blast, parent, pose and counter
    /// are left alone, and the counter is decremented when the mine leaves the part later.
    /// </summary>
    public override void BuildingMode()
    {
        base.BuildingMode();

        // Reactivates an object that Hide or HideWeapon turned off; ResetHide then cancels any
        // pending hide and shows the model.
        gameObject.SetActive(true);
        ResetHide();

        m_worked = false;

        if (Game.state != "fatality") {
            if (m_boom)
                m_boom.SetActive(false);
            // Only a part lets the mine go; a block keeps the mine on its face.
            if (gameObject.GetComponentInParent<RagdollPart>()) {
                m_countMineOnRagdol--;
                gameObject.transform.parent = null;
            }
            gameObject.transform.position = m_position;
            gameObject.transform.eulerAngles = m_angle;
        }

		m_buttonAnim.SetBool ("follow", false);

        // Drops an explosion that was still counting down when the round ended.
        m_needBoom = false;

    }

    /// <summary>
    /// Turns the collider into a trigger and stores the pose for BuildingMode. It clears m_stuck so
    /// the mine can trigger again, and takes the glow animator from the model that matches the
    /// placement.
    /// </summary>
    public override void PlayMode()
    {
        base.PlayMode();

        m_collider.enabled = true;
        m_collider.isTrigger = true;
        m_position = gameObject.transform.position;
        m_angle = gameObject.transform.eulerAngles;
        m_stuck = false;
        
        if (m_gridElement.GetMyPlacement() == GridData.zoneCenter){
            m_buttonAnim = gameObject.transform.Find("mineCenter").Find("mine_glow_holder").Find("mine_glow_animation").gameObject.GetComponent<Animator>();
        }else{
            m_buttonAnim = gameObject.transform.Find("mine_holder").Find("mine_glow_holder").Find("mine_glow_animation").gameObject.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Cancels the hide timer and makes the current model visible.
    /// </summary>
    void ResetHide()
    {
        m_needHide = false;
        m_currTimeToHide = 0.0f;
        m_currentMine.SetActive(true);
    }

    /// <summary>
    /// Outside play, the layout is reapplied only when the grid placement differs from the one
    /// applied last.
    /// </summary>
    void UpdatePlacement()
    {
        if (Game.state == "play")
            return;

        if (m_gridElement.GetMyPlacement() == m_prevPlacement)
            return;

        if (m_gridElement.GetMyPlacement() == GridData.zoneCenter){
            SetInCenter(true);
        }else{
            SetInCenter(false);
        }

        // if changed
        m_prevPlacement = m_gridElement.GetMyPlacement();

    }


    /// <summary>
    /// The center model is a half-size layout: 5x5 grid cells instead of 10x10, selection scale 0.5
    /// instead of 1, and collider 0.22 instead of 0.47. The offsets and radius renderer position
    /// are halved to match.
    /// </summary>
    void SetInCenter(bool _val)
    {
        GameObject selection = gameObject.transform.Find("selection_renderer").gameObject;
        if (_val) {
            gameObject.transform.Find("mineCenter").gameObject.SetActive(true);
            gameObject.transform.Find("mine_holder").gameObject.SetActive(false);
            m_currentMine = gameObject.transform.Find("mineCenter").gameObject;

            m_gridElement.sizeX = 5;
            m_gridElement.sizeY = 5;

            selection.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
            selection.transform.localPosition = new Vector3(0, -0.25f, -3);

            m_collider.size = new Vector2(0.22f, 0.22f);
            m_collider.offset = new Vector2(0.125f, -0.125f);

            m_radiusRenderer.transform.localPosition = new Vector3(0.1f, -0.1f);
        } else {
            gameObject.transform.Find("mineCenter").gameObject.SetActive(false);
            gameObject.transform.Find("mine_holder").gameObject.SetActive(true);
            m_currentMine = gameObject.transform.Find("mine_holder").gameObject;

            m_gridElement.sizeX = 10;
            m_gridElement.sizeY = 10;

            selection.transform.localScale = Vector3.one;
            selection.transform.localPosition = new Vector3(0, -0.5f, -3);

            m_collider.size = new Vector2(0.47f, 0.47f);
            m_collider.offset = new Vector2(0.25f, -0.25f);

            m_radiusRenderer.transform.localPosition = new Vector3(0.25f, -0.25f);
        }

    }


    /// <summary>
    /// Tutorial step 1 advances to stage 3 and shows the start button only when local x lies
    /// strictly between -0.5 and 0.5, for example 0.2. At step 3, placing outside that band returns
    /// to stage 2.
    /// </summary>
    public override void Place()
    {
        Achievement1.MinePlaced();
        if (GameSave.GetTutorialProgress () <= 3) {
			GameObject.Find ("Canvas").GetComponent<GUIManager> ().GetBaseGUI().SetVisibleAchievements (2);
		}
		if (GameSave.GetTutorialProgress () == 1) {
			if (transform.localPosition.x > -0.5f) {
				if (transform.localPosition.x < 0.5f) {
					GameObject.Find ("Canvas").GetComponent<GUIManager> ().SetTutorialStage2 (3);
					GameSave.SetTutorialProgress2 (3);
					GameObject.Find ("Canvas").GetComponent<GUIManager> ().GetBuildingGUI().ShowStartGame();
				}
			}
		}
		if (GameSave.GetTutorialProgress () == 3) {
			if (transform.localPosition.x < -0.5f || transform.localPosition.x > 0.5f) {
                GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(2);
				GameSave.SetTutorialProgress2 (1);
			}
		}


    }



}
