/*
 * A trigger under the Stake that routes living Player parts by its own name: the
 * sensorDeleteJoints object releases a pinned body once that is allowed, and any other sensor
 * starts a Pierce.
 */
using UnityEngine;

public class StakeSensor : MonoBehaviour
{
	Stake	m_stake;
	Ragdoll m_ragdoll;
	// Use this for initialization
	void Start ()
	{
		m_stake = transform.parent.gameObject.GetComponent<Stake>();
	}

	void OnTriggerEnter2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == "Player" &&
		    _collider.gameObject.GetComponent<RagdollPart>().isDead == false)
		{
			if (gameObject.name == "sensorDeleteJoints")
			{
				if (m_stake.jointCanBeDestroy)
				{
					m_stake.DeleteJoints();
				}
			}
			else
			{
				m_stake.Pierce(_collider.gameObject);
			}
		}
	}
}
