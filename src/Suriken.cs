/*
 * Thrown star for a Sawgun that damages ragdoll parts in flight and while stuck in walls, then
 * breaks. Three child objects show its normal, stuck and broken looks, and ChangeState switches
 * between them. While it still has a Rigidbody2D it can hurt only once in flight. After sticking,
 * each Player contact deals damage and spends one of m_ammo, and reaching zero breaks it. Level
 * decides what a wall does: at level 2 the star sticks, and at level 1 it snaps to the wall and
 * breaks. CopyTrail swaps two trail renderers so one follows the star while the detached one
 * fades.
 */
using UnityEngine;
using System.Collections;

public class Suriken : MonoBehaviour {

    public const int NORMAL = 0;
    public const int STICK = 1;
    public const int BROKEN = 2;

    [SerializeField]
    int m_ammo = 1;

    int m_state;
    
    Sawgun m_sawgun;
    int m_lvl = 1;

    GameObject m_normalState;
    GameObject m_stickState;
    GameObject m_brokenState;
    bool m_damageInFlyDealed;
    bool m_ignoreTeleport;

    /// <summary>
    /// Holds the velocity saved when the broken state removes the rigidbody. It stays zero until
    /// then and sets the blood direction for hits made without a rigidbody.
    /// </summary>
    Vector2 m_vel;

    bool m_broken;

	TrailRenderer m_trail0,m_trail1;

	AudioSource _audioSource;
	
    // Use this for initialization
    void Start ()
    {
        m_normalState = transform.Find("normal").gameObject;
        m_stickState = transform.Find("stick").gameObject;
        m_brokenState = transform.Find("broken").gameObject;
        m_vel = new Vector2();
        // ChangeState needs the three state objects, so they are found first.
        ChangeState(NORMAL);

		m_trail0 = transform.Find("trail0").gameObject.GetComponent<TrailRenderer>();
		m_trail1 = transform.Find("trail1").gameObject.GetComponent<TrailRenderer>();
		// The second trail starts hidden, and CopyTrail turns it on the first time it runs.
		m_trail1.gameObject.SetActive(false);

		_audioSource = this.gameObject.GetComponent<AudioSource>();
    }

    public void Init(int lvl)
    {
        m_lvl = lvl;
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        // A spent star ignores every contact.
        if (m_ammo <= 0)
        {
            return;
        }

        if (_collider.gameObject.tag == "Player" && !_collider.gameObject.GetComponent<RagdollPart>().isDead)
        {
            // A star that still has a rigidbody is still flying; sticking and breaking both
            // destroy the rigidbody.
            if (gameObject.GetComponent<Rigidbody2D>())
            {
                if (!m_damageInFlyDealed)
                {
                    Rigidbody2D _rigidbody = gameObject.GetComponent<Rigidbody2D>();
                    m_damageInFlyDealed = true;
                    m_sawgun.DealDamage(_collider.gameObject.GetComponent<RagdollPart>(), false);
                    GenerateBlood(transform.position, _rigidbody.velocity);
                }
            }
            else
            {
                m_sawgun.DealDamage(_collider.gameObject.GetComponent<RagdollPart>(), true);
                GenerateBlood(transform.position, m_vel);
                m_ammo--;

				Achievement66.Progress();
            }


			WeaponSound.PlayShurikenHit(_audioSource, 1f);

            if (m_ammo == 0)
            {
                // Only stuck hits spend ammo, so with the default m_ammo of 1 the first stuck hit
                // breaks the star.
                ChangeState(BROKEN);
            }
        }
        if (_collider.gameObject.tag == "walls" && m_lvl == 2)
        {
            bool _isBlock = false;
            // Only objects named block(Clone) count as blocks, and a block pulls the stuck star
            // deeper into it.
            if (_collider.gameObject.name == "block(Clone)")
            {
                _isBlock = true;
            }
            
            StickSuriken(_collider.bounds, _isBlock);
            ChangeState(STICK);

			WeaponSound.PlayShurikenHitWall(_audioSource, 0.5f);
        }
        
        if (_collider.gameObject.tag == "walls" && m_lvl == 1)
        {
            // At level 1 the star is placed against the wall and broken at once, so it hurts
            // nothing after hitting a wall.
            StickSuriken(_collider.bounds, false);
            ChangeState(BROKEN);

			WeaponSound.PlayShurikenHitWall(_audioSource, 0.5f);
        }
    }

    void GenerateBlood(Vector3 pos, Vector3 aim)
    {
        GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnAllBlood(pos, aim, 1, true, true);
    }

    void StickSuriken(Bounds _bounds, bool _isBlock)
    {
        Vector3 _propusk = _bounds.min - transform.position;
        Destroy(gameObject.GetComponent<Rigidbody2D>());
        float _radius = gameObject.GetComponent<CircleCollider2D>().radius;
        Vector3 _pos = Vector3.zero;
		float _rand = Random.Range(-0.18f, 0.18f);
        // The faces are tested in the order left, right, bottom, top by comparing the star's
        // circle extent with the wall bounds, and the first match wins. With bounds.min.x 5, x 4.8
        // and radius 0.3, 5 > 4.5, so x becomes 4.7 plus jitter of up to ±0.18 and the star turns
        // 90 degrees; a block adds 0.2 more. If no face matches, the rigidbody is still removed
        // but the star stays where it is.
        if (_bounds.min.x > transform.position.x - _radius)
        {
			_pos = new Vector3(_bounds.min.x - _radius + _rand, transform.position.y, transform.position.z);
            transform.eulerAngles = new Vector3(0, 0, 90);
            if (_isBlock)
            {
                _pos.x += _radius / 1.5f;
            }
            transform.position = _pos;
        }
        else if (_bounds.max.x < transform.position.x + _radius)
        {
			_pos = new Vector3(_bounds.max.x + gameObject.GetComponent<CircleCollider2D>().radius + _rand, transform.position.y, transform.position.z);
            transform.eulerAngles = new Vector3(0, 0, 270);
            if (_isBlock)
            {
                _pos.x -= _radius / 1.5f;
            }
            transform.position = _pos;
        }
        else if (_bounds.min.y > transform.position.y - _radius)
        {
            _pos = new Vector3(transform.position.x, _bounds.min.y - gameObject.GetComponent<CircleCollider2D>().radius + _rand, transform.position.z);
            transform.eulerAngles = new Vector3(0, 0, 180);
            if (_isBlock)
            {
                _pos.y += _radius / 1.5f;
            }
            transform.position = _pos;
        }
        else if (_bounds.max.y < transform.position.y + _radius)
        {
            _pos = new Vector3(transform.position.x, _bounds.max.y + gameObject.GetComponent<CircleCollider2D>().radius + _rand, transform.position.z);
            transform.eulerAngles = new Vector3(0, 0, 0);
            if (_isBlock)
            {
                _pos.y -= _radius / 1.5f;
            }
            transform.position = _pos;
        }
    }

    public void ChangeState(int _state)
    {
        m_state = _state;
        switch (m_state)
        {
            case NORMAL:
                {
                    m_normalState.SetActive(true);
                    m_stickState.SetActive(false);
                    m_brokenState.SetActive(false);
                    break;
                }
            case STICK:
                {
                    m_normalState.SetActive(false);
                    m_stickState.SetActive(true);
                    m_brokenState.SetActive(false);
                    break;
                }
            case BROKEN:
                {
                    // m_broken makes the teardown run once, so a second BROKEN call changes only
                    // m_state.
                    if (!m_broken)
                    {
                        m_normalState.SetActive(false);
                        m_stickState.SetActive(false);
                        m_brokenState.SetActive(true);

                        Rigidbody2D _rigidbody = gameObject.GetComponent<Rigidbody2D>();
                        if (_rigidbody != null)
                        {
                            m_vel = _rigidbody.velocity;
                            Destroy(gameObject.GetComponent<Rigidbody2D>());
                        }
                        // Removing the collider stops all further triggers.
                        Destroy(gameObject.GetComponent<CircleCollider2D>());
                    }
                    m_broken = true;
                    break;
                }
        }
    }

	public void CopyTrail()
	{
		// A detached m_trail0 is the fading one, so it is reattached and reset to full length
		// while m_trail1 is detached and faded. Otherwise the roles swap.
		if(m_trail0.transform.parent == null)
		{
			m_trail1.transform.parent = null;
			m_trail0.transform.parent = gameObject.transform;
			m_trail0.transform.localPosition = Vector3.zero;
			m_trail0.time = 1;
			StartCoroutine(HideTrail(m_trail1));
			if(!m_trail1.gameObject.activeSelf)
			{
				m_trail1.gameObject.SetActive(true);
			}
		}
		else
		{
			m_trail0.transform.parent = null;
			m_trail1.transform.parent = gameObject.transform;
			m_trail1.transform.localPosition = Vector3.zero;

			StartCoroutine(HideTrail(m_trail0));
			m_trail1.time = 1;
			if(!m_trail1.gameObject.activeSelf)
			{
				m_trail1.gameObject.SetActive(true);
			}
		}
	}

	IEnumerator HideTrail(TrailRenderer _trail)
	{
		// Shrinks the trail by 0.05 per frame until it is below 0.5 or re-attached. Starting from 1
		// this takes about ten frames.
		while(_trail.time >= 0.5f && _trail.transform.parent == null)
		{
			_trail.time -= 0.05f;
			yield return null;
		}
	}

    public void SetSawgun(Sawgun _sawgun)
    {
        m_sawgun = _sawgun;
    }

    public int state
    {
        get
        {
            return m_state;
        }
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
}
