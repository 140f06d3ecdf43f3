/*
 * A trigger placed three levels below the Stake object that passes each living Player part it
 * touches to Stake.Fixing.
 */
using UnityEngine;

public class StakeFixSensor : MonoBehaviour
{
	Stake m_stake;
	// Use this for initialization
	void Start ()
	{
		m_stake = transform.parent.parent.parent.gameObject.GetComponent<Stake>();
	}
	
	void OnTriggerEnter2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == "Player" &&
		    _collider.gameObject.GetComponent<RagdollPart>().isDead == false)
		{
			m_stake.Fixing(_collider.gameObject);
		}
	}
}
