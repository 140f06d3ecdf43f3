/*
 * Homing rocket that steers toward a ragdoll part each physics step and explodes on contact.
 * FixedUpdate sets the Rigidbody2D velocity straight at m_target at m_speed and turns the rocket
 * to match. m_part stays the tracked part, while m_target can move to teleport points and back. A
 * Player-tagged trigger reports damage to the owning Rocket and calls Boom, which removes the
 * rigidbody and collider so steering and hits stop. Update then waits for the explosion particles
 * to nearly finish before removing the rocket from RocketBulletManager and destroying it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RocketBullet : MonoBehaviour
{
	public GameObject m_explosionPref;
	public int m_speed;

	private GameObject m_part;
	private Vector3 m_prevPos;
	private bool m_startPosInited;

	private float m_rotation;
	private GameObject m_explosion;
	private Rocket m_mainRocketGun;
	private Ragdoll m_ragdoll;
	private Vector2 m_direction = new Vector2();
	private GameObject m_target;
	private RocketBulletManager m_rocketManager;
	private bool m_ignoreTeleport;
	private bool m_isMoveToTeleport;
	private bool m_isInFatality;
	private List<ParticleSystem> m_explosionPartSystem = new List<ParticleSystem>();
	private bool m_isExploded;
	private float m_ignoreTeleportOffset = 0.3f;

	void Start()
	{
		m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();
		m_rocketManager = GameObject.Find("Managers").GetComponent<RocketBulletManager>();
	}

	public void SetAsChicken()
	{
		transform.Find("chicken").gameObject.SetActive(true);
		transform.Find("rocket 1").gameObject.SetActive(false);
	}

	public void SetMainRocketgun(Rocket _gun)
	{
		m_mainRocketGun = _gun;
	}

	public void SetRagdollPart(RagdollPart _part)
	{
		// Sets both the tracked part and the current steering goal; later retargeting changes only
		// m_target.
		m_part = _part.gameObject;
		m_target = m_part;
	}

	void Update()
	{
		UpdateExplosion();
		UpdateIgnoreTeleport();
		UpdateMoveToTeleport();
	}

	void UpdateIgnoreTeleport()
	{
		if (m_ignoreTeleport)
		{
			
			m_ignoreTeleportOffset -= Time.deltaTime;
			if(m_ignoreTeleportOffset <= 0)
			{
				m_ignoreTeleport = false;
				// The first ignore window lasts 0.3 seconds and later ones 0.2; when a window
				// ends, steering returns to the tracked part.
				m_ignoreTeleportOffset = 0.2f;
				SetTarget(m_part);
			}
		}
	}

    private void FixedUpdate()
    {
        if (m_part != null && gameObject.GetComponent<Rigidbody2D>())
        {
			// If the tracked part dies outside a fatality, the rocket chases the first remaining
			// ragdoll part, or explodes when none are left.
			if(!m_isInFatality && m_part.GetComponent<RagdollPart>().isDead)
			{
				if(m_ragdoll.GetPartsOfRagdoll().Count > 0)
				{
					SetTarget(m_ragdoll.GetPartsOfRagdoll()[0].gameObject);
				}
				else
				{
					Boom();
				}
			}
			m_direction = m_target.transform.position - gameObject.transform.position;
			m_direction.Normalize();
            gameObject.GetComponent<Rigidbody2D>().velocity = m_direction * m_speed;
			float _angle = Mathf.Atan2(m_direction.y, m_direction.x) * Mathf.Rad2Deg;
			gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, _angle);
			// The first step records the start position, so the first distance sent to
			// Achievement41 is 0. Each later step adds the distance moved since the previous step.
			if(!m_startPosInited)
			{
				m_prevPos = transform.position;
				m_startPosInited = true;
			}
			float dist = Vector3.Distance(transform.position, m_prevPos);
			m_prevPos = transform.position;
			Achievement41.Progress(dist);
        }
    }

	private void OnTriggerEnter2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == "Player")
		{
			
			if (m_mainRocketGun)
			{
				m_mainRocketGun.SetRealDemage(gameObject, gameObject.GetComponent<BulletStat>().m_damage, gameObject.GetComponent<BulletStat>().m_impulse);
			}

			Boom();
			if(m_part.GetComponent<RagdollPart>().GetRagdoll().isOnRocket){
				Achievement43.Progress();
			}

			// In a fatality the struck part gets a third of the bullet's impulse along the
			// direction from the rocket to the tracked part, so an impulse of 30 becomes 10.
			if (m_isInFatality)
			{
				Vector2 _aim = new Vector2(m_part.GetComponent<RagdollPart>().GetPosition().x - gameObject.transform.position.x, m_part.GetComponent<RagdollPart>().GetPosition().y - gameObject.transform.position.y);
				_aim.Normalize();
				_collider.gameObject.GetComponent<RagdollPart>().SetImpuls(_aim * gameObject.GetComponent<BulletStat>().m_impulse / 3);
			}
		}
	}

	void Boom()
	{
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			gameObject.transform.GetChild(i).gameObject.SetActive(false);
		}
		// Without the collider and rigidbody the rocket can no longer hit anything, and
		// FixedUpdate stops steering because it requires a Rigidbody2D.
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		Destroy(gameObject.GetComponent<Rigidbody2D>());

		m_explosion = Instantiate(m_explosionPref);
		GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnExplotionDecal(this.transform.position, 0.6f);
		Vector3 _aim = new Vector3(1, 0, 0);
		_aim = this.transform.TransformVector(_aim);
		GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnMinigunBlood(this.transform.position, _aim);

        Vector3 _pos = transform.position;
        _pos.z = -1;

        m_explosion.transform.position = _pos;
        m_explosionPartSystem.Add(m_explosion.GetComponent<ParticleSystem>());

		SoundManager.PlayRocketExplosion(1f);
		isExploded = true;
	}

	void UpdateExplosion()
	{
		if(m_explosionPartSystem.Count > 0)
		{
			for(int i = 0; i < m_explosionPartSystem.Count; i ++)
			{
				// A particle system lasting 2 seconds triggers cleanup at 1.9 seconds.
				if(m_explosionPartSystem[i].time >= m_explosionPartSystem[i].duration * 0.95f)
				{
					Destroy(m_explosionPartSystem[i].gameObject);
					m_explosionPartSystem[i] = null;
					m_rocketManager.RemoveBullet(gameObject);
					Destroy(gameObject);
				}
			}
		}
	}

	void UpdateMoveToTeleport()
	{
		// Once within 0.2 units of the teleport entry point, the rocket heads for the bulletSensor
		// under the same parent's teleportWalls.
		if (m_isMoveToTeleport && Vector2.Distance(transform.position, m_target.transform.position) < 0.2f)
		{
			SetTarget(m_target.transform.parent.Find("teleportWalls").Find("bulletSensor").gameObject);
			m_isMoveToTeleport = false;

		}
	}
	
	public void SetTarget(GameObject _target)
	{
		m_target = _target;
	}

	public void Dispose()
	{
		Destroy(m_explosion);
        m_explosion = null;
	}

	public bool ignogeTeleport
	{
		get
		{
			return m_ignoreTeleport;
		}

		set
		{
			m_ignoreTeleport = value;
		}
	}

	public bool isMoveToTeleport
	{
		get
		{
			return m_isMoveToTeleport;
		}

		set
		{
			m_isMoveToTeleport = value;
		}
	}

	public bool isInFatality
	{
		get
		{
			return m_isInFatality;
		}
		set
		{
			m_isInFatality = value;
		}
	}

	public bool isExploded
	{
		get
		{
			return m_isExploded;
		}
		set
		{
			m_isExploded = value;
		}
	}

    protected void OnDestroy()
    {
        Destroy(m_explosion);
    }
}
