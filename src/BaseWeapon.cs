/*
 * Drives a placed weapon that sits idle while the level is built and, in play, turns toward and
 * strikes the nearest ragdoll part. FixedUpdate dispatches on m_state. S_AIM charges m_delay up to
 * m_attackDelay. S_SHOT keeps turning and fires through Attack and Shot once little angle is left.
 * Shot moves to S_SHOT_ANIM, which the base class never leaves by itself. Running out of ammo
 * leads through S_HIDE and S_HIDEN out of the scene. PlayMode and BuildingMode switch between the
 * two modes, and subclasses fill in the empty virtual hooks such as OnShot, HideWeapon and
 * InitLevel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseWeapon : MonoBehaviour {
	public int m_ammo;
	public int m_maxAmmo;
	/// <summary>
	/// The inspector value of m_maxAmmo, captured once in Start, so each Reset rebuilds m_maxAmmo
	/// from the same base.
	/// </summary>
	private int m_baseAmmo;
	public float m_followRadius;
	public float m_attackRadius;
	public float m_baseAttackRadius;
	public float m_attackDelay;
	[Space (10)]
	public float m_damage;
	protected float m_baseDamage;
	public float m_impulse;
	/// <summary>
	/// Set by SetLayerRecursively; from then on BuildingMode puts the hierarchy back on layer
	/// weapon.
	/// </summary>
	private bool m_needResetLayers;

	public float m_rotationSpeed = 2F;
	/// <summary>
	/// Largest angle in degrees still left to turn, after this tick's rotation, at which
	/// FollowRagdollPart lets the weapon fire.
	/// </summary>
	const float MIN_ANGLE_DELTA_TO_SHOT = 2;

	protected RagdollPart m_dummy;
	protected GameObject m_weaponObj;
	protected GameObject m_center;
	protected GridElement m_gridElement;
	protected RadiusRenderer m_radiusRenderer;
	protected Vector3 m_lastAim = new Vector3 ();

	// state of this unit
	public const int S_INIT = 1;
	public const int S_AIM = 2;
	public const int S_SHOT = 3;
	public const int S_SHOT_ANIM = 4;
	public const int S_HIDE = 5;
	/// <summary>
	/// S_HIDEN is sticky: while in it, ChangeState accepts only S_IDLE_BUILDING_MODE.
	/// </summary>
	public const int S_HIDEN = 6;
	public const int S_IDLE_BUILDING_MODE = 7;
	public const int S_FATALITY_WAIT = 8;

	/// <summary>
	/// Charge timer in seconds. UpdateAim adds fixedDeltaTime up to m_attackDelay and Shot
	/// subtracts m_attackDelay, so a fired shot starts the next charge from zero.
	/// </summary>
	protected float m_delay;
	protected float m_initRotation;
	/// <summary>
	/// True from the tick the charge completes until the next S_AIM or S_SHOT_ANIM.
	/// </summary>
	protected bool m_reloaded;

	protected bool m_needFollowRagdollParts = true;

	/// <summary>
	/// Lets InitAxeDelay run once per play session; S_INIT clears it.
	/// </summary>
	private bool m_axeDelayInited;

	protected Ragdoll m_ragdoll;
	protected List<RagdollPart> m_ragdollParts;
	protected BoxCollider2D m_collider;
	protected AttackEnded m_attackEnded;

	private bool m_wasAttaking;

	protected bool m_isInAttackRadius;
	protected bool m_isInFollowRadius;

	protected Game p_game;
	private bool m_needPlayModeOnNextFrame;

	protected float m_maxAmmoMultipler = 1F;

	/// <summary>
	/// Weapons start in building mode; FixedUpdate does no per-tick work for this state, S_INIT or
	/// S_FATALITY_WAIT.
	/// </summary>
	protected int m_state = S_IDLE_BUILDING_MODE;

	private int m_level;

	private bool m_started;

	public int m_lvl = 1;

	/// <summary>
	/// -1 means no target; otherwise the part type of the followed part, which is looked up again
	/// each tick.
	/// </summary>
	protected int m_targetId = -1;

	private GameObject m_hider;
	/// <summary>
	/// Recorded on entering S_INIT; BaseReserForBuildingMode moves the weapon back here after it
	/// has slid out of the scene.
	/// </summary>
	private Vector3 m_basePos;
	private bool m_basePosInited;
	private bool m_inHideFromScene;
	private Vector3 m_hideStep;
	protected UpgradesGUI m_upgradesGUI;
	protected PlacementGrid m_grid;

	/// <summary>
	/// Scratch vectors reused by FollowAsFireWeapon on every tick.
	/// </summary>
	private Vector3 m_target = new Vector3 ();
	private Vector3 m_curr = new Vector3 ();
	private Vector3 m_cross = new Vector3 ();

	protected bool m_isInMouse;

	protected AudioSource _audioSource;

	/// <summary>
	/// Guarded by m_started, so a repeat call does nothing. Damage, ammo and attack radius are
	/// captured here, before any level or multiplier changes them.
	/// </summary>
	protected virtual void Start () {
		if (m_started) {
			return;
		}
		m_started = true;

		m_initRotation = 0;

		m_baseDamage = m_damage;

		m_ammo = m_maxAmmo;
		m_baseAmmo = m_maxAmmo;

		p_game = GameObject.Find ("Game").GetComponent<Game> ();

		m_collider = gameObject.GetComponent<BoxCollider2D> ();

		Transform cent = transform.Find ("radius_renderer");
		m_gridElement = gameObject.GetComponent<GridElement> ();
		m_center = cent.gameObject;
		_audioSource = gameObject.GetComponent<AudioSource>();
		if (_audioSource == null) {
			_audioSource = gameObject.GetComponentInChildren<AudioSource> ();
		}

		if (cent && cent.GetComponent<RadiusRenderer> ()) {
			m_radiusRenderer = cent.GetComponent<RadiusRenderer> ();
			m_radiusRenderer.m_radius1 = m_attackRadius;
		}

		m_upgradesGUI = GameObject.Find ("Canvas").GetComponent<GUIManager>().GetUpgradesGUI();
		m_grid = GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid>();

		m_baseAttackRadius = m_attackRadius;

		if (m_gridElement != null) {
			int _weaponType = m_gridElement.GetWeaponType ();
			// Both spring variants map to SPRING, so they share one upgrade level.
			if (_weaponType == PlacementGrid.SPRING_L || _weaponType == PlacementGrid.SPRING_R) {
				_weaponType = PlacementGrid.SPRING;
			}

			InitLevel (m_upgradesGUI.GetWeaponLevel (_weaponType ));
		}
	}

	protected virtual void Update () {
	}

	protected virtual void FixedUpdate () {
		// The deferred PlayMode runs before the switch, so the weapon goes from S_INIT to S_AIM
		// and already runs UpdateAim on this same tick.
		if (m_needPlayModeOnNextFrame) {
			m_needPlayModeOnNextFrame = false;
			PlayMode ();
		}

		switch (m_state) {
		case S_SHOT_ANIM:
			UpdateShotAnim ();
			break;
		case S_SHOT:
			UpdateShoot ();
			break;
		case S_AIM:
			UpdateAim ();
			break;
		case S_HIDE:
			UpdateHide ();
			break;
		case S_HIDEN:
			UpdateHiden ();
			break;
		}
	}

	protected void Reset() {
		// Truncates: a base of 5 with a multiplier of 1.5 gives 7 rounds.
		m_maxAmmo = (int)( m_baseAmmo * m_maxAmmoMultipler );
		m_ammo = m_maxAmmo;
		m_delay = 0;
		if ( m_attackEnded ) {
			m_attackEnded.Reset ();
		}
	}

	public void ChangeState(int newState) {
		// A hidden weapon ignores every state but building mode, so a late return to S_AIM cannot
		// revive it.
		if (m_state == S_HIDEN && newState != S_IDLE_BUILDING_MODE) {
			return;
		}

		m_state = newState;

		switch (newState) {
		case S_HIDE:
			break;
		// S_INIT is transient. It records the ragdoll, the rest rotation and the position, resets
		// ammo and timers, and falls straight through to S_AIM by a nested ChangeState.
		case S_INIT:
			m_ragdoll = p_game.GetRagdoll ();
			m_ragdollParts = m_ragdoll.GetPartsOfRagdoll ();

			m_axeDelayInited = false;

			if (m_weaponObj) {
				m_initRotation = m_weaponObj.transform.eulerAngles.z;
			}
			m_basePos = transform.position;
			m_basePosInited = true;

			Reset ();
			ResetForPlayMode ();
			ChangeState (S_AIM);
			break;
		case S_AIM:
			m_reloaded = false;
			m_delay = 0;

			// The axe hook runs only on the first S_AIM after S_INIT, not after every shot.
			if (m_gridElement && m_gridElement.GetWeaponType() == PlacementGrid.AXE && !m_axeDelayInited) {
				m_axeDelayInited = true;
				InitAxeDelay ();
			}

			break;
		case S_SHOT_ANIM:
			m_reloaded = false;
			break;
		case S_SHOT:
			break;
		case S_IDLE_BUILDING_MODE:
			// Restores position and visibility, lets the subclass reset, refills ammo, then turns
			// the weapon back to the rotation saved at S_INIT.
			BaseReserForBuildingMode ();
			ResetForBuildingMode ();
			Reset ();

			if (m_weaponObj) {
				m_weaponObj.transform.eulerAngles = new Vector3 (m_weaponObj.transform.eulerAngles.x, m_weaponObj.transform.eulerAngles.y, m_initRotation);
			}

			break;
		}
	}

	protected virtual void UpdateShotAnim () {
		FollowRagdollPart (false);
	}

	/// <summary>
	/// Charges in fixed steps and clamps on overshoot, so GetChardgePrc reads exactly 1 in S_SHOT.
	/// Example: a 1 s delay at 0.02 s steps reaches S_SHOT after about 50 ticks. Aiming never
	/// fires, because FollowRagdollPart gets false here.
	/// </summary>
	private void UpdateAim() {
		m_delay += Time.fixedDeltaTime;
		if (m_delay > m_attackDelay) {
			m_delay = m_attackDelay;
			m_reloaded = true;
			ChangeState (S_SHOT);
		}

		FollowRagdollPart (false);

		// Read right after FollowRagdollPart set it: true when a part lies within follow radius.
		if (m_needGoToIdle) {
			GoToIdle ();
		}

		if (!m_isInAttackRadius) {
			StopAttaking ();
		}
	}

	private void UpdateShoot() {
		// With no ammo left, the weapon heads into S_HIDE before following, so no shot happens on
		// that tick.
		if (m_ammo <= 0) {
			ChangeState (S_HIDE);
			HideWeapon ();
			StopAttaking ();
			return;
		}
		FollowRagdollPart (true);

		if (!m_isInAttackRadius) {
			StopAttaking ();
		}
	}


	private bool m_needGoToIdle;

	/// <summary>
	/// Keeps the current target while it is alive and within m_followRadius, and otherwise takes
	/// the nearest part. It turns toward it and fires, if _needAttack, once the part is within
	/// m_attackRadius and FollowAsFireWeapon leaves under MIN_ANGLE_DELTA_TO_SHOT degrees. Example:
	/// with follow 5 and attack 3, a part at 4 is tracked without any attack flag; a part at 2 with
	/// 1 degree left is attacked.
	/// </summary>
	public void FollowRagdollPart(bool _needAttack) {
		if (!m_needFollowRagdollParts) {
			return;
		}
		// Any part closer than this sentinel replaces it, so the first part checked always becomes
		// the candidate.
		float minDistance = 99999;
		bool isFollowing = false;

		m_isInAttackRadius = false;
		m_isInFollowRadius = false;

		RagdollPart part = null;

		bool canAttack = false;
		bool isInRadius = false;

		float result = 0;
		if (m_targetId != -1) {
			m_dummy = m_ragdoll.GetPartByType (m_targetId);
		
			float currDistance = Vector2.Distance (m_center.transform.position, m_dummy.GetPosition ());
			minDistance = currDistance;
			bool dropTarget = false;

			if (currDistance > m_followRadius) {
				dropTarget = true;
			}
			if (m_dummy.isDead) {
				dropTarget = true;
			}
			if (dropTarget) {
				m_targetId = -1;
				m_dummy = null;
				isInRadius = false;
				// The search below starts afresh: the dropped target's distance bounds nothing.
				minDistance = 99999;
			}
		}

		// Picks the nearest part.
		if (m_targetId == -1) {
			for (int i = 0; i < m_ragdollParts.Count; i++) {
				part = m_ragdollParts [i];

				float currDistance = Vector2.Distance (m_center.transform.position, part.GetPosition());

				if (currDistance < minDistance) {
					minDistance = currDistance;
					m_targetId = part.GetPartType ();
					m_dummy = part;
				}
			}
		}
		// All tests are strict, so a part exactly at m_attackRadius counts as out of range.
		if (m_dummy) {
			if (minDistance < m_attackRadius && _needAttack) {
				canAttack = true;
			}
			if (minDistance < m_followRadius) {
				isInRadius = true;
			}
			if (minDistance < m_attackRadius) {
				m_isInAttackRadius = true;
			}
		}


		if (isInRadius) {
			result = FollowAsFireWeapon (m_dummy);
			isFollowing = true;
			m_isInFollowRadius = true;
		}

		if (canAttack && result < MIN_ANGLE_DELTA_TO_SHOT) {
			m_isInAttackRadius = true;
			Attack (m_dummy, minDistance);
		}

		m_needGoToIdle = isFollowing;
	}

	/// <summary>
	/// Turns the weapon back to m_initRotation the shorter way, at most 3 degrees per fixed tick.
	/// Example: rest 10 and current 350 give direct -340 and wrapped 20, so it turns +3 per tick
	/// through 0.
	/// </summary>
	private void UpdateHide() {
		if (m_weaponObj) {
			float initRotation = m_initRotation;
			float direct = initRotation - m_weaponObj.transform.eulerAngles.z;
			float wrapped = initRotation + (360 - m_weaponObj.transform.eulerAngles.z );

			float min = 0;
			if (Mathf.Abs(direct) < Mathf.Abs (wrapped)) {
				min = direct;
			} else {
				min = wrapped;
			}


			// The angle read back from the rotation carries float error, so the remainder may never
			// be exactly zero: within a hundredth of a degree counts as back.
			if (Mathf.Abs (min) < 0.01f) {
				ChangeState (S_HIDEN);

				int _placement = m_gridElement.GetMyPlacement ();

				// Block placements get no hider object. Every other placement gets one, created at
				// the weapon's pose and told this weapon and its x scale.
				if (_placement != GridElement.PLACEMENT_BLOCK_BOTTOM && _placement != GridElement.PLACEMENT_BLOCK_LEFT && _placement != GridElement.PLACEMENT_BLOCK_RIGHT && _placement != GridElement.PLACEMENT_BLOCK_TOP) {
					WeaponsHideManager manager = GameObject.Find ("WeaponsHideManager").GetComponent<WeaponsHideManager> ();
					m_hider = manager.CreateHider (transform.position, transform.rotation);
					m_hider.GetComponent<WeaponHider>().InitWeapon(this, transform.localScale.x);
				}
				return;
			}

			// The remaining angle, clamped to plus or minus 3 degrees, so the last step is the
			// remainder itself. The x and y angles are zeroed.
			float speed = min;

			if (speed > 3) {
				speed = 3;
			} else if (speed < -3) {
				speed = -3;
			}
			m_weaponObj.transform.eulerAngles = new Vector3 (0, 0, m_weaponObj.transform.eulerAngles.z +speed);
		}
	}

	/// <summary>
	/// Moves only after HideFromScene. It slides along m_hideStep per second and, once more than 2
	/// units from m_basePos, closes the hider's doors and deactivates the object.
	/// </summary>
	void UpdateHiden() {
		if (m_inHideFromScene) {

			transform.position += m_hideStep * Time.deltaTime;
			float dist = Vector3.Distance (transform.position, m_basePos);
			if (dist > 2) {
				m_inHideFromScene = false;
				m_hider.GetComponent<WeaponHider> ().CloseDoors ();
				gameObject.SetActive (false);
			}
		}
	}

	public void DecAmmo () {
		m_ammo--;
	}

	public bool HaveAmmo() {
		return m_ammo > 0;
	}

	/// <summary>
	/// Fires only for a part with a rigidbody and non-negative damage. It spends the charge and,
	/// unless decAmmo is false, one round. It pushes the part away from m_center by m_impulse,
	/// deals damage if positive, enters S_SHOT_ANIM and calls the OnShot hook.
	/// </summary>
	protected void Shot( RagdollPart _part, float distance, bool decAmmo = true ) {
		if ( _part.rigidbody && m_damage >= 0.0f ) {
			m_delay -= m_attackDelay;

			if(decAmmo){
				m_ammo--;
			}

			m_wasAttaking = true;
			Vector2 direction = new Vector2();
			// With zero impulse the direction stays zero, so DealDamage also gets a zero push.
			if (Mathf.Abs (m_impulse) > 0) {
				direction = new Vector2 (_part.GetPosition().x - m_center.transform.position.x, 
					_part.GetPosition().y - m_center.transform.position.y);
				direction.Normalize ();

				_part.SetImpuls (direction * m_impulse);
			}
			if (m_gridElement.GetWeaponType () == PlacementGrid.CROSSBOW) {
				if (m_ragdoll.IsOnSpikes ()) {
					Achievement9.Progress ();
				}
				if (_part.GetPartType () == RagdollPart.T_HEAD) {
					Achievement10.Progress ();
				}
			}
			if (m_damage > 0) {
				m_ragdoll.DealDamage (_part.GetPartType (), m_damage, m_gridElement.GetWeaponType (), direction * m_impulse, false, gameObject);
			}
			ChangeState (S_SHOT_ANIM);
			OnShot (_part, distance);
		}
	}

	protected virtual void OnShot(RagdollPart _part, float distance) {
		
	}

	protected virtual float Follow(RagdollPart _part) {
		return 0;
	}

	/// <summary>
	/// Turns m_weaponObj's local +X toward the part by at most m_rotationSpeed degrees and returns
	/// the degrees still left afterwards. Example: speed 2 and 3.9 degrees off give a 2 degree turn
	/// and return 1.9, which is under MIN_ANGLE_DELTA_TO_SHOT. With no weapon object it returns 0,
	/// which counts as aimed.
	/// </summary>
	protected float FollowAsFireWeapon(RagdollPart _part) {
		if (m_weaponObj == null) {
			return 0;
		}
		Vector3 center = m_center.transform.position;
		// The centre's z is dropped so depth does not enter the direction.
		center.z = 0;
		m_target = (_part.GetPosition () - center).normalized;
		m_curr = m_weaponObj.transform.TransformVector (Vector3.right);
		m_lastAim = m_target;

		float cos = Vector3.Dot (m_target, m_curr);

		// m_curr comes from TransformVector and carries the object's scale, so its length need not
		// be 1.
		cos /= (m_target.magnitude * m_curr.magnitude);

		// Clamp the dot product to 1 to avoid NaN from float error: (int)cos is 1 only when cos
		// is at least 1.
		float radians = Mathf.Acos ( cos );
		bool sameDir = (int)cos == 1;
		if (sameDir) {
			radians = 0;
		}
		float angle = radians * 180 / (float)Math.PI;

		m_cross = Vector3.Cross (m_target, m_curr);

		// The sign of the cross product's z decides the turning direction, so the weapon turns the
		// shorter way.
		angle *= Mathf.Sign (-m_cross.z);

		float currRotation = 0;
		if (Mathf.Abs (angle) > Mathf.Abs (m_rotationSpeed)) {
			currRotation = m_rotationSpeed * Mathf.Sign (angle);
		} else {
			currRotation = angle;
		}

		float result = Mathf.Abs (angle - currRotation);
		// False for zero and for NaN, leaving the rotation untouched in both cases.
		if (angle > 0 || angle < 0){
			// Multiplying by the sign of the x scale makes a mirrored weapon turn the matching way
			// on screen.
			m_weaponObj.transform.eulerAngles = new Vector3(m_weaponObj.transform.eulerAngles.x, m_weaponObj.transform.eulerAngles.y, m_weaponObj.transform.eulerAngles.z + currRotation * Mathf.Sign(transform.localScale.x));
		}
		return result;
	}

	/// <summary>
	/// Goes straight to Attack, without the charge, range or angle checks of FollowRagdollPart.
	/// </summary>
	public void ForceAttack( RagdollPart _part, float distance ) {
		Attack (_part, distance);

	}
	protected virtual void Attack( RagdollPart _part, float distance ) {
		Shot( _part, distance );
	}

	protected virtual void StopAttaking() {
		m_wasAttaking = false;
	}

	public bool IsAttacking() {
		return m_wasAttaking;
	}

	protected virtual void HideWeapon() {
	}

	/// <summary>
	/// Returns the unsigned angle, from 0 to 180 degrees, between the x,y parts of from and to;
	/// their z parts do not count.
	/// </summary>
	public float GetAngle (Vector3 from, Vector3 to) { //degrees
		Vector3 fromNormalize = Vector3.Normalize (from);
		Vector3 toNormalize = Vector3.Normalize (to);

		Vector3 axis = new Vector3 (0, 0, 1);
		// calculate angle between
		float angle = Mathf.Acos( Vector3.Dot( fromNormalize, toNormalize ) );

		//cross to get the axis the rotation occured around
		Vector3 cross = Vector3.Cross( fromNormalize, to );

		//test aginst z to get the direction of the angle
		float direction = Vector3.Dot( axis, cross );

		//if the direction is less than 0, negate the angle
		if( direction < 0 ) angle = -angle;

		//and convert it to degrees
		angle *= 180 / (float)Math.PI;


		float x1 = from.x;
		float y1 = from.y;

		float x2 = to.x;
		float y2 = to.y;

		angle = Mathf.Acos ((x1 * x2 + y1 * y2) / (   Mathf.Sqrt (x1 * x1 + y1 * y1) * Mathf.Sqrt(x2 * x2 + y2*y2)    )   ) * 180 / (float)Math.PI;
		// return the angle
		return angle;
	}


	public int level {
		get {
			return m_level;
		}
		set {
			// Only 1 or 2 are stored; any other value leaves m_level unchanged.
			if (value > 0 && value < 3) {
				m_level = value;
			}
		}
	}




	public void PlayModeOnNextFrame() {
		m_needPlayModeOnNextFrame = true;
	}

	public virtual void PlayMode() {
		m_collider.enabled = false;

		ChangeState (S_INIT);
	}

	/// <summary>
	/// Enters building mode first, which works even from S_HIDEN. It then re-enables the collider
	/// that PlayMode disabled.
	/// </summary>
	public virtual void BuildingMode() {
		ChangeState (S_IDLE_BUILDING_MODE);
		m_collider.enabled = true;

		if (m_needResetLayers) {
			SetLayerRecursively (gameObject, "weapon");
		}
	}

	public virtual void FatalityWaitMode() {
		ChangeState (S_FATALITY_WAIT);
	}

	public virtual void DisableCollider() {
		if ( m_collider ) {
			m_collider.enabled = false;
		}
	}

	protected virtual void ResetForPlayMode() {

	}

	private void BaseReserForBuildingMode() {
		// Applies only after a first S_INIT has recorded m_basePos, and reactivates the object
		// that UpdateHiden deactivated.
		if (m_basePosInited) {
			transform.position = m_basePos;
			gameObject.SetActive (true);
		}
	}

	protected virtual void ResetForBuildingMode() {
	}

	protected virtual void OnTriggerEnter2D(Collider2D _collider) {
		if (_collider.gameObject.tag != "Player") {
			return;
		}
	}

	public virtual void Place() {
	}


	protected virtual void GoToIdle() { //некоторые могут переопределять это дело
		m_needGoToIdle = false;
	}

	/// <summary>
	/// Charge fraction: m_delay 0.5 of an m_attackDelay of 2 gives 0.25. Other states report 0.
	/// </summary>
	public float GetChardgePrc() {
		if (m_state == S_AIM || m_state == S_SHOT) {
			return m_delay / m_attackDelay;
		}
		return 0;
	}

	public void SetDamage(float val) {
		// Truncated toward zero: 2.7 is stored as 2.
		m_damage = (int)val;
	}

	public float GetDamage() {
		return m_damage;
	}

	public virtual void InitAxeDelay() {

	}

	public void SetDelay(float val) {
		m_delay = val;
	}

	public void SetInitRotation(float r) {
		m_initRotation = r;
	}

	public int GetState() {
		return m_state;
	}

	public void SetMaxAmmoMultipler(float val) {
		// Values under 1 are ignored; a new multiplier takes effect at the next Reset.
		if (val >= 1) {
			m_maxAmmoMultipler = val;
		}
	}

	public virtual void SetProgressorColorMoreAmmo() {

	}

	public virtual void SetProgressorColorGreen() {
	
	}

	protected void SetCurrAmmo(int val) {
		m_ammo = val;
	}

	public static bool NEED_PRINT = true;

	/// <summary>
	/// Walks the whole hierarchy depth-first, and every BaseWeapon it meets is flagged for
	/// BuildingMode.
	/// </summary>
	public static void SetLayerRecursively(GameObject obj, string name) {
		BaseWeapon bw = obj.GetComponent<BaseWeapon> ();
		if (bw) {
			bw.NeedResetLayers ();
		}
		obj.gameObject.layer = LayerMask.NameToLayer( name );
		foreach(Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, name);
		}
	}

	public void NeedResetLayers() {
		m_needResetLayers = true;
	}

	public void HideByAmmount(Vector3 offset) {
		transform.position += offset;
	}

	/// <summary>
	/// Plays the hide sound unless a fatality is running. It sets m_hideStep to the object's local
	/// -X in world space; its length follows the scale, so at scale 1 UpdateHiden moves 1 unit per
	/// second.
	/// </summary>
	public void HideFromScene() {
		if (_audioSource != null && !Game.IsFatalityNow ()) {
			WeaponSound.PlayHideWeapon (_audioSource, 0.7f);
		}
		m_inHideFromScene = true;
		m_hideStep = transform.TransformVector (new Vector3 (-1, 0, 0)) ;
	}

	public virtual void InitLevel(int lvl) {

	}

	public int GetLevel() {
		return m_lvl;
	}

	public void SetWeaponInMouse(bool _val) {
		m_isInMouse = _val;
	}

	public virtual void SetProgressorLayer(string _layerName) {

	}

	public virtual void ResetProgressorLayer() {

	}
}
