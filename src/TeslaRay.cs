using UnityEngine;

/// <summary>
/// The ray of a tesla pair, as MinilaserRay is of a laser pair. Water lights up while an
/// overlapping ray has needAttack set.
/// </summary>
public class TeslaRay : MonoBehaviour
{
	Tesla m_tesla;

	bool m_needAttack = false;

	GameObject m_lastPart;

	public bool needAttack
	{
		get
		{
			return m_needAttack;
		}
	}

	/// <summary>
	/// While a live part stays in the ray during the attack state, it forces one hit and drops the
	/// post to idle; a dead part is forgotten.
	/// </summary>
	void Update()
	{
		if (m_tesla && m_lastPart)
		{
			if (m_lastPart.GetComponent<RagdollPart>().isDead)
			{
				m_lastPart = null;
				return;
			}

			if (m_needAttack && m_tesla.GetState() == GameState.ATTACK)
			{
				m_tesla.ForceAttack(m_lastPart.GetComponent<RagdollPart>(), 0);
				m_tesla.ChangeState(GameState.IDLE);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D _collision)
	{
		// Entry is recorded only while the post is attacking; exit clears the attack flag but
		// keeps the last part.
		if (_collision.gameObject.tag == "Player" && m_tesla.GetState() == GameState.ATTACK)
		{
			m_needAttack = true;
			m_lastPart = _collision.gameObject;
		}
	}

	void OnTriggerExit2D(Collider2D _collision)
	{
		if (_collision.gameObject.tag == "Player")
		{
			m_needAttack = false;
		}
	}

	public void SetTesla(Tesla tesla)
	{
		m_tesla = tesla;
	}
}
