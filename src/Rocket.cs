/*
 * A bazooka with a top and a bottom rocket slot that fire in turn. BaseWeapon aims, and Attack
 * runs Shot for damage and state, then the one-argument OnShot launches a bullet from the current
 * slot and advances the slot. FixedUpdate waits for the fired slot's AttackEnded, returns to S_AIM
 * and watches the new slot. Back at slot 0, Update reloads after m_timeToReload. BuildingMode
 * resets the animators and destroys launched bullets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rocket : BaseWeapon {
	[Space(20)]
	public GameObject m_bullet;

	GameObject m_rocketBot;
	GameObject m_rocketHolder;

	Animator m_display;

	Animator[] m_arrRokets = new Animator[2];
	AttackEnded[] m_arrAttackEnded = new AttackEnded[2];

	private EndReload m_reloadEnded;
	private int m_currentRoketIndex;

	private float m_timeToReload = 0.5F;
	private float m_currTimeToReload;
	private bool m_needReload;

	private bool m_displayInIdle = true;
	protected SimpleProgressor m_progressor;

	private List<GameObject> m_arrRocketsBullet =new List<GameObject>();
	private float m_reloadTime;

	RocketBulletManager m_bulletManager;

	/// <summary>
	/// The rocket parts are found before base.Start, because base.Start calls InitLevel, which
	/// toggles them.
	/// </summary>
	protected override void Start() {
		m_weaponObj = gameObject.transform.Find("bazooka").gameObject;
		m_rocketBot = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find("wheel").Find("rocket_bot").gameObject;
		m_rocketHolder = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find("wheel").Find("holder").gameObject;

		base.Start ();

		m_display = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find ("wheel")
			.Find("skreen_metal").Find("screen_aim_0").gameObject.GetComponent<Animator>();

		m_arrRokets [0] = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find ("wheel")
			.Find ("rocket_top").gameObject.GetComponent<Animator> ();
	
		m_arrRokets [1] = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find ("wheel")
			.Find ("rocket_bot").gameObject.GetComponent<Animator> ();


		m_arrAttackEnded [0] = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find ("wheel")
			.Find ("rocket_top").gameObject.GetComponent<AttackEnded> ();

		m_arrAttackEnded [1] = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find ("wheel")
			.Find ("rocket_bot").gameObject.GetComponent<AttackEnded> ();


		m_attackEnded = m_arrAttackEnded [0];


		m_reloadEnded = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find ("wheel")
			.Find ("rocket_top").gameObject.GetComponent<EndReload> ();

		m_progressor = m_weaponObj.transform.Find ("move").Find ("bazooka_inside").Find ("wheel")
			.Find ("bar").Find ("progressor").GetComponent<SimpleProgressor> ();

		m_bulletManager = GameObject.Find ("Managers").GetComponent<RocketBulletManager> ();
	}

	/// <summary>
	/// Level 1 hides the bottom rocket, so only the top slot fires. Level 2 shows it, hides the
	/// holder, raises the ammo multiplier by half for the next Reset and sets placement mode
	/// GridData.zoneAllForBoss.
	/// </summary>
	public override void InitLevel(int lvl) {
		m_lvl = lvl;
		switch (lvl) {
		case 1:
			m_rocketBot.SetActive (false);
			break;
		case 2:
			m_rocketHolder.SetActive (false);
			m_rocketBot.SetActive (true);

			m_maxAmmoMultipler *= 1.5F;
			m_gridElement.SetMyPlacementMode (GridData.zoneAllForBoss);
			break;
		}
		m_grid.SetZonesVisible (true, false);
	}

	protected override void FixedUpdate() {
		base.FixedUpdate ();

		// Level 2 trace: the top fires and the index becomes 1; when the top ends, watching moves
		// to the bottom with no reload. The bottom fires and the index becomes 0; when it ends, a
		// reload is scheduled. At level 1 every shot ends in a reload.
		if (m_attackEnded.IsEnded ()) {
			m_attackEnded.Reset ();
			ChangeState (S_AIM);

			m_attackEnded = m_arrAttackEnded [m_currentRoketIndex];

			if ( m_currentRoketIndex == 0) {
				m_needReload = true;
				m_displayInIdle = false;
			}

		}
	}

	protected override void Update() {
		base.Update ();

		UpdateReload ();
		UpdateDisplay ();

		if (m_progressor) {
			m_progressor.SetVals (m_ammo, m_maxAmmo);
		}
	}
		

	protected override float Follow (RagdollPart _part) {
		return FollowAsFireWeapon (_part);
	}

	/// <summary>
	/// Shot's two-argument OnShot hook is the empty base one; the launch happens in the overload
	/// called here.
	/// </summary>
	protected override void Attack (RagdollPart _part, float distance) {
		Shot (_part, distance);
		OnShot (_part);
	}

	public override void BuildingMode () {
		base.BuildingMode ();
		ResetRocket ();
		RemoveBullets ();
	}

	void OnShot(RagdollPart _part) {
		
		m_arrRokets [m_currentRoketIndex].SetTrigger ("attack");

		GameObject bullet = GameObject.Instantiate (m_bullet);
		// A slot showing its chicken launches a chicken bullet and uses the chicken up.
		if (m_arrRokets [m_currentRoketIndex].gameObject.transform.Find ("rocket").Find("chicken").gameObject.activeSelf) {
			m_arrRokets [m_currentRoketIndex].gameObject.transform.Find ("rocket").Find("chicken").gameObject.SetActive(false);

			bullet.GetComponent<RocketBullet> ().SetAsChicken ();
			SoundManager.PlaySoundWeapon (_audioSource, WeaponSoundType.ROCKET_CHICKEN, 1);
		} else {
			WeaponSound.PlayRocketLaunch (_audioSource, 0.9F);
		}

		bullet.name = "rocketBullet";

		// Parenting places the bullet 0.9 along the slot's local x with no local rotation.
		// Unparenting keeps that world pose, and the scale is then reset.
		bullet.transform.SetParent (m_arrRokets [m_currentRoketIndex].gameObject.transform);
		bullet.transform.localPosition = new Vector3 (0.9F, 0, 0);
		bullet.transform.localEulerAngles = Vector3.zero;


		bullet.transform.SetParent (null);
		bullet.transform.localScale = Vector3.one;

		bullet.GetComponent<RocketBullet> ().SetRagdollPart (_part);
		bullet.GetComponent<RocketBullet> ().SetMainRocketgun (this);

		bullet.transform.Find ("rocket 1").Find ("GameObject").gameObject.GetComponent<Animator> ().SetTrigger ("open");

		m_arrRocketsBullet.Add (bullet);

		m_bulletManager.AddBullet (bullet);


		// Advanced last, so the trigger and bullet above used the slot that just fired.
		SetNextRocket ();
	}

	void SetNextRocket() {
		if (m_lvl == 1) {
			m_currentRoketIndex = 0;
			return;
		}

		if (m_currentRoketIndex == 0) {
			m_currentRoketIndex = 1;
		} else {
			m_currentRoketIndex = 0;
		}
	}

	/// <summary>
	/// With no ammo left, nothing reloads. Otherwise each slot has a 0.15 chance of showing a
	/// chicken, and the screen shows reload for m_attackDelay minus m_timeToReload, e.g. 2 - 0.5 =
	/// 1.5 s.
	/// </summary>
	void Reload() {
		if (m_ammo <= 0) {
			m_display.SetBool ("reload 0", false);
			m_display.SetBool ("attack 0", false);
			return;
		}

		for (int i = 0; i < m_arrRokets.Length; i++) {
			m_arrRokets [i].SetTrigger ("reload");

			if (UnityEngine.Random.Range (0.0f, 1.0f) <= 0.15f) {
				m_arrRokets [i].gameObject.transform.Find ("rocket").GetComponent<SpriteRenderer> ().enabled = false;
				m_arrRokets [i].gameObject.transform.Find ("rocket").Find ("chicken").gameObject.SetActive (true);
			} else {
				m_arrRokets [i].gameObject.transform.Find ("rocket").GetComponent<SpriteRenderer> ().enabled = true;
				m_arrRokets [i].gameObject.transform.Find ("rocket").Find ("chicken").gameObject.SetActive (false);
			}
		}

		m_display.SetBool ("reload 0", true);
		m_reloadTime = m_attackDelay - m_timeToReload;
	}

	void ResetRocket() {
		m_arrRokets [0].Play ("bazooka_top_reload");
		m_arrRokets [1].Play ("bazooka_bot_reload");

		m_currentRoketIndex = 0;

		m_attackEnded.Reset ();
		m_attackEnded = m_arrAttackEnded [m_currentRoketIndex];

		m_display.SetBool ("reload 0", false);
		m_display.SetBool ("attack 0", false);

		for (int i = 0; i < m_arrRokets.Length; i++) {
			m_arrRokets [i].gameObject.transform.Find ("rocket").GetComponent<SpriteRenderer> ().enabled = true;
			m_arrRokets [i].gameObject.transform.Find ("rocket").Find ("chicken").gameObject.SetActive (false);
		}
	}
		
	/// <summary>
	/// Entries already destroyed compare equal to null and are skipped.
	/// </summary>
	void RemoveBullets() {
		for (int i = 0; i < m_arrRocketsBullet.Count; i++) {
			if (m_arrRocketsBullet [i] == null) {
				continue;
			}
			m_arrRocketsBullet [i].GetComponent<RocketBullet> ().Dispose ();
			GameObject.Destroy (m_arrRocketsBullet [i]);
		}
		m_arrRocketsBullet.Clear ();
	}

	private void UpdateReload() {
		if (m_needReload) {
			m_currTimeToReload += Time.deltaTime;
			if (m_currTimeToReload >= m_timeToReload) {
				m_needReload = false;
				m_currTimeToReload = 0;
				Reload ();
			}
		}
	}

	/// <summary>
	/// m_displayInIdle tracks what the screen shows, so attack 0 changes only when
	/// m_isInAttackRadius does.
	/// </summary>
	void UpdateDisplay() {
		if (!m_displayInIdle) {
			if (!m_isInAttackRadius) {
				m_displayInIdle = true;
				m_display.SetBool ("attack 0", false);
			}
		}
		if (m_displayInIdle) {
			if (m_isInAttackRadius) {
				m_display.SetBool ("attack 0", true);
				m_displayInIdle = false;
			}
		}

		if (m_reloadTime > 0) {
			m_reloadTime -= Time.deltaTime;
			if (m_reloadTime <= 0) {
				m_reloadTime = 0;
				m_display.SetBool ("reload 0", false);
			}
		}
	}

	public void SetRealDemage(GameObject _bullet, float _damage, float _impulse) {
		// Passes the bullet's position, 3, the impulse, the damage and the weapon type on for the
		// current ragdoll.
		Functions.ExplotionDamageAndImpulse (m_ragdoll, _bullet.transform.position, 3, _impulse, _damage, m_gridElement.GetWeaponType());

		Achievement42.Progress (m_gridElement.GetWeaponType ());
	}
}
