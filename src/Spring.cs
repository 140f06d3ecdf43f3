/*
 * A placeable spring weapon: in play mode it throws ragdoll parts that touch its physics body
 * along a direction set by its type and grid placement, and fills a blood animation with each
 * shot. On levels above 1 it arms a one-time explosion once ammo reaches zero. SpringAttack on the
 * phBody child reports contacts through AttakeRagdoll, which fires only while m_canShot is set.
 * UpdateDelay sets m_canShot again after m_attackDelay, and UpdateSpringBack snaps phBody back 0.1
 * s after each shot. PlayMode makes the colliders solid and runs SetParameters so the push matches
 * the placement; BuildingMode turns them back into triggers and resets the visuals.
 */
using UnityEngine;
using System;

public class Spring : BaseWeapon
{
	/// <summary>
	/// Base impulse strength. SetParameters gives it a sign from the placement and, for every type
	/// except UP, scales it by 0.3, so 200 becomes 60.
	/// </summary>
	protected float SPRING_IMPULSE = 200f;
	[Space(20)]
	public SpringType	m_type;
	private GameObject	phBody;
	private GameObject	m_boom;
	/// <summary>
	/// Set by OnShot. It tells UpdateSpringBack to count down m_backDelay and then reset phBody.
	/// </summary>
	private bool		m_needBack = false;
	private Animator	m_animator;
	private CircleProgressor m_progressor;
	private float 		m_backDelay = 0.1f;
	/// <summary>
	/// Seconds since the last shot. UpdateDelay compares it with m_attackDelay to set m_canShot
	/// again.
	/// </summary>
	private float		m_shotDelay = 0f;
	/// <summary>
	/// True once a level 2+ spring has used its last ammo. The next accepted contact sets off the
	/// explosion instead of a shot.
	/// </summary>
	private bool		m_needBoom = false;
	private DecalManager	m_bloodManager;
	/// <summary>
	/// Fraction of the blood animation shown. Each shot raises it by 1/m_maxAmmo, for example 0.25
	/// per shot with 4 ammo, and BuildingMode resets it to 0.
	/// </summary>
	private float			m_bloodProgress = 0;
	private GameObject		m_bombBlink;
	private Animator		m_bloodAnim;
	
	Vector2 m_springImpulse = new Vector2();
	Vector2 m_impulsePoint = new Vector2();
	/// <summary>
	/// Direction of the extra push given to hit parts. SetParameters replaces it for each placement
	/// and normalizes it, so (1, 1) becomes about (0.707, 0.707).
	/// </summary>
	Vector2 m_addImpulseDirection = new Vector2(0f, 1f);
	float m_addImpulse = 7f;

	/// <summary>
	/// Gate checked by AttakeRagdoll. Each shot or explosion clears it, and UpdateDelay sets it
	/// again.
	/// </summary>
	bool m_canShot = true;

    string m_progressorLayer = "Weapons1Front";
    int m_progressorOrderInLayer = 171;

    public enum SpringType
	{
		UP,
		LEFT,
		RIGHT,
		FIST,
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
		m_bloodManager = GameObject.Find ("DecalManager").GetComponent<DecalManager>();
		phBody = gameObject.transform.Find("phBody").gameObject;
		
		// Physics2D.IgnoreLayerCollision is global, so this turns off contacts between layers 8
		// and 10 for every object, not only this spring.
		Physics2D.IgnoreLayerCollision(8, 10);
		
		switch(m_type)
		{
		case SpringType.UP:
			m_animator = transform.Find ("spring_holder").Find ("spring_animation_holder").gameObject.GetComponent<Animator>();
			// FIST gets no blood animator here: the blood calls below skip it for that type.
			m_bloodAnim = transform.Find ("spring_holder").Find ("spring_animation_holder").Find("spring_platform").Find("blood").GetComponent<Animator>();
			// Side springs start with the point offset by ±3 on x, and SetParameters moves it for
			// ceiling and wall placements.
			m_impulsePoint.Set(0, 0);
			break;
		case SpringType.LEFT:
			m_animator = gameObject.transform.Find ("spring_side_holder 1").Find ("spring_side_animation_holder").gameObject.GetComponent<Animator>();
			m_bloodAnim = transform.Find ("spring_side_holder 1").Find ("spring_side_animation_holder").Find("spring_platform").Find("blood").GetComponent<Animator>();
			m_impulsePoint.Set(3f, 0);
			break;
		case SpringType.RIGHT:
			m_animator = gameObject.transform.Find ("spring_side_holder 1").Find ("spring_side_animation_holder").gameObject.GetComponent<Animator>();
			m_bloodAnim = transform.Find ("spring_side_holder 1").Find ("spring_side_animation_holder").Find("spring_platform").Find("blood").GetComponent<Animator>();
			m_impulsePoint.Set(-3f, 0);
			break;
		case SpringType.FIST:
			m_animator = gameObject.transform.Find ("fist_animation").gameObject.GetComponent<Animator>();
			m_impulsePoint.Set(0, 0);
			break;
		}

		// The int overload of Random.Range excludes its upper bound, so the blood variant is 1 or
		// 2.
		int _randomType = UnityEngine.Random.Range (1, 3);
		if (m_bloodAnim)
			m_bloodAnim.SetInteger ("blood_type", _randomType);

		// UP and FIST both take the explosion and bomb objects from spring_holder, and only LEFT
		// and RIGHT use the side holder. Each prefab therefore needs fire_02 and bomb under the
		// matching path, or Start throws.
		string _holderName = "spring_holder";
		string _animHolderName = "spring_animation_holder";
		switch(m_type)
		{
		case SpringType.LEFT:
		case SpringType.RIGHT:
			_holderName = "spring_side_holder 1";
			_animHolderName = "spring_side_animation_holder";
			break;
		}

		m_boom = transform.Find (_holderName).Find (_animHolderName).Find ("fire_02").gameObject; 

        m_bombBlink = transform.Find(_holderName).Find(_animHolderName).Find("bomb").gameObject;

        m_progressor = transform.Find("circle_progressor").gameObject.GetComponent<CircleProgressor>();
        ResetProgressorLayer();
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        // Level 1 and any level above 3 keep the default placement mode. Levels 2 and 3 switch the
        // grid element to modes 4 and 13.
        switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                m_gridElement.SetMyPlacementMode(4);
                break;
            case 3:
                m_gridElement.SetMyPlacementMode(13);
                break;
        }
        m_grid.SetZonesVisible(true, false);
    }

    protected override void FixedUpdate()
	{
		base.FixedUpdate ();

		UpdateSpringBack ();
		UpdateDelay ();
	}

	void UpdateDelay()
	{
		// With no ammo and no pending explosion the timer stops, so m_canShot stays false and the
		// spring is spent. While an explosion is pending the timer keeps running, so the bomb can
		// still fire on a later contact.
		if (m_ammo <= 0 && m_needBoom == false)
			return;

		m_shotDelay += Time.deltaTime;
		
		if (m_shotDelay >= m_attackDelay)
		{
			m_canShot = true;
		}
	}

	protected void OnShot(RagdollPart _part)
	{
		m_needBack = true;
		// The touched part gets the full push (direction × 7), and each part in m_ragdollParts
		// gets a third of it, about 2.33.
		_part.SetImpuls (m_addImpulseDirection * m_addImpulse);
		for(var i = 0; i < m_ragdollParts.Count; i++)
		{
			m_ragdollParts[i].SetImpuls (m_addImpulseDirection * m_addImpulse / 3f);
		}

		// On level 2+, a shot that leaves m_ammo at zero plays the break animation instead of the
		// normal attack.
		if (m_ammo == 0 && m_lvl > 1)
		{
			m_animator.SetTrigger("break");
		}
		else
		{
			m_animator.SetTrigger("attack");
		}

		SoundManager.PlaySpring (1f);
		Achievement5.Progress();
		
		if (_part.GetRagdoll().isInDeathRay)
		{
			Achievement85.Progress();
		}
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		// Dead parts skip Shot, but OnShot still throws them, plays the animation and sound, and
		// counts the achievements.
		if (_part.isDead == false)
			Shot (_part, distance, true);
		OnShot(_part);
		
		if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}

		Achievement7.AddPlacement (m_gridElement.GetMyPlacement ());
	}

	void UpdateSpringBack()
	{
		if (m_needBack == false)
			return;
		// This runs from FixedUpdate, so Time.deltaTime is the fixed step here.
		m_backDelay -= Time.deltaTime;
		if (m_backDelay <= 0f)
		{
			m_needBack = false;
			m_backDelay = 0.1f;
			
			// Returns the body to its rest pose and stops it, so the next contact starts from the
			// same place.
			phBody.transform.localPosition = new Vector3(0f, -1.013f, 0f);
			phBody.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
			
			phBody.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			phBody.GetComponent<Rigidbody2D>().angularVelocity = 0f;
		}
	}

	public override void PlayMode ()
	{
		base.PlayMode ();
		// Solid colliders in play mode let contacts reach SpringAttack; BuildingMode turns them
		// back into triggers. FIST has no baseBody collider to switch.
		phBody.GetComponent<BoxCollider2D>().isTrigger = false;
        if (m_type != SpringType.FIST)
        {
            gameObject.transform.Find("baseBody").gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
        }
		
		if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}
		
		// Recomputes the direction and impulse from the current placement each time play starts.
		SetParameters();
	}

	public override void BuildingMode ()
	{
		// Clears the bomb indicator and its idle state, so an armed spring looks unarmed back in
		// building mode.
		m_bombBlink.SetActive (false);
		m_bombBlink.GetComponent<Animator>().SetBool("idle", false);

		base.BuildingMode ();

		m_boom.SetActive (false);
		phBody.GetComponent<BoxCollider2D>().isTrigger = true;

        if (m_type != SpringType.FIST)
        {
            gameObject.transform.Find("baseBody").gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}

		m_bloodProgress = 0;
		if (m_bloodAnim)
			m_bloodAnim.SetFloat ("anim_progress", 0);

		// FIST has no case here, so its animator keeps whatever state it was in.
		switch(m_type)
		{
		case SpringType.UP:
			m_animator.Play("spring_still");
			break;
		case SpringType.LEFT:
		case SpringType.RIGHT:
			m_animator.Play("spring_side_still");
			break;
		}
		
		// Empties the monster list in SpringAttack so monsters from the previous run are not
		// pushed.
		phBody.GetComponent<SpringAttack>().Reset();
	}

	void SetParameters()
	{
		// Floor and ceiling freeze x so the body moves vertically, and walls freeze y so it moves
		// horizontally. Ceiling and R_WALL flip the sign of the impulse and of the push direction.
		switch (gameObject.GetComponent<GridElement>().GetMyPlacement())
		{
		case GridElement.PLACEMENT_FLOOR:
			phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
			m_springImpulse.y = SPRING_IMPULSE;			
			if (m_type == SpringType.LEFT) m_addImpulseDirection.Set(-1, 1);
			if (m_type == SpringType.RIGHT) m_addImpulseDirection.Set(1, 1);
			if (m_type == SpringType.UP) m_addImpulseDirection.Set(0, 1);
			break;
		case GridElement.PLACEMENT_CEILING:
			phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
			m_springImpulse.y = -SPRING_IMPULSE;	
			if (m_type == SpringType.LEFT) {
				m_impulsePoint.Set(-3f, 0);
				m_addImpulseDirection.Set(1, -1);}
			if (m_type == SpringType.RIGHT) {
				m_impulsePoint.Set(3f, 0);
				m_addImpulseDirection.Set(-1, -1);}
			if (m_type == SpringType.UP) m_addImpulseDirection.Set(0, -1);
			break;
		case GridElement.PLACEMENT_L_WALL:
			phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
			m_springImpulse.x = SPRING_IMPULSE;	
			if (m_type == SpringType.LEFT) {
				m_impulsePoint.Set(0f, -3f);
				m_addImpulseDirection.Set(1, 1);}
            if (m_type == SpringType.RIGHT)
            {
                m_impulsePoint.Set(0f, 3f);
                m_addImpulseDirection.Set(1, -1);
            }
            if (m_type == SpringType.UP) m_addImpulseDirection.Set(1, 0);
            break;
        case GridElement.PLACEMENT_R_WALL:
            phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
            m_springImpulse.x = -SPRING_IMPULSE;
            if (m_type == SpringType.LEFT)
            {
                m_impulsePoint.Set(0, 3f);
                // On the right wall the side sprite is mirrored for RIGHT (x scale -1) and
                // restored to normal for LEFT.
                m_animator.transform.parent.localScale = new Vector3(1f, 1f, 1f);
                m_addImpulseDirection.Set(-1, -1);
            }
			if (m_type == SpringType.RIGHT)
			{
				m_impulsePoint.Set(0f, -3f);
				m_animator.transform.parent.localScale = new Vector3(-1f, 1f, 1f);
				m_addImpulseDirection.Set(-1, 1);
			}
            if (m_type == SpringType.UP) m_addImpulseDirection.Set(-1, 0);
            break;
		}

		// UP never rotates. Side springs keep rotation free and get 30% of the impulse.
		if (m_type == SpringType.UP)
		{
			// The |= adds the rotation freeze on top of the position freeze set above.
			phBody.GetComponent<Rigidbody2D>().constraints |= RigidbodyConstraints2D.FreezeRotation;
		}
		else
		{
			if (m_springImpulse.x != 0) m_springImpulse.x *= 0.3f;
			if (m_springImpulse.y != 0) m_springImpulse.y *= 0.3f;
		}

		m_addImpulseDirection.Normalize ();
	}

	public void AttakeRagdoll(RagdollPart _part)
	{
		// Blood is sprayed along the spring's local x axis, converted to world space, on every
		// contact, even when no shot follows.
		Vector3 _bloodDirection = new Vector3(1, 0, 0);
		_bloodDirection = transform.TransformVector (_bloodDirection);
		float _angle = LightingSegment.GetAngle (_bloodDirection);
		m_bloodManager.SpawnSpringBlood (_part.transform.position, _bloodDirection);

		// An armed explosion fires on the first contact after UpdateDelay reopens m_canShot.
		// Clearing m_canShot here makes the check below return, so that contact does not also
		// count as a shot.
		if (m_needBoom && m_canShot)
		{
			m_bombBlink.GetComponent<Animator>().SetBool("idle", true);

			m_boom.SetActive (true);
			m_needBoom = false;
			m_canShot = false;
			
			// The explosion is centred on the radius renderer and flattened to z = 0 for 2D
			// physics.
			Vector3 _boomPos = m_radiusRenderer.transform.position;
			_boomPos.z = 0;
			Functions.ExplotionDamageAndImpulse (_part.GetRagdoll (), _boomPos, 1.5f, 3f, 10f, m_gridElement.GetWeaponType());

			// The horizontal ring is shown for floor and ceiling placements, the vertical ring for
			// walls.
			bool _sideways = m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_L_WALL || m_gridElement.GetMyPlacement() == GridElement.PLACEMENT_R_WALL;
			m_boom.transform.Find("ringH").gameObject.SetActive(!_sideways);
			m_boom.transform.Find("ringV").gameObject.SetActive(_sideways);
			SoundManager.PlaySpringExplosion (1f);
		}
		
		
		if (m_canShot == false)
			return;
		// A contact while the attack animation is still playing is ignored and leaves the gate
		// open.
		if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("spring_action"))
			return;
		m_canShot = false;
		m_shotDelay = 0f;
		Attack(_part, 0f);
		
		m_bloodProgress += 1f / m_maxAmmo;
		if (m_bloodAnim)
			m_bloodAnim.SetFloat ("anim_progress", m_bloodProgress);

		// Arms the explosion after the last shot on level 2+; OnShot has already played the break
		// animation for the same case.
		if (m_ammo == 0 && m_lvl > 1)
		{
			m_needBoom = true;
			m_bombBlink.SetActive(true);
		}
	}

	/// <summary>
	/// The normalized push direction, which SpringAttack reads to push the monsters it tracks.
	/// </summary>
	public Vector2 impulseDirection
	{
		get
		{
			return m_addImpulseDirection;
		}
	}

    public override void SetProgressorLayer(string _layerName)
    {
        base.SetProgressorLayer(_layerName);
        // Keeps this weapon's order in layer at 171, whatever layer is passed.
        transform.Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);

    }

    public override void ResetProgressorLayer()
    {
        base.ResetProgressorLayer();
        // While m_isInMouse is set, the progressor keeps its current layer.
        if (m_isInMouse)
            return;
        m_progressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
    }
}
