/*
 * Forwards trigger enter and exit events from this collider to the Spikes component on its parent.
 * It only forwards objects tagged "Player" whose RagdollPart is not dead.
 */
using UnityEngine;

public class SpikeSensor : MonoBehaviour
{
	private Spikes m_spikes;

	private void Start ()
	{
		// The Spikes component must sit on the direct parent.
		m_spikes = transform.parent.gameObject.GetComponent<Spikes>();
	}

	private void OnTriggerEnter2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == "Player")
        {
            // Assumes every "Player"-tagged collider carries a RagdollPart.
            if(!_collider.gameObject.GetComponent<RagdollPart>().isDead)
				m_spikes.StartAttack(_collider.gameObject);
        }
	}

	private void OnTriggerExit2D(Collider2D _collider)
	{
		if(_collider.gameObject.tag == "Player")
        {
            if(!_collider.gameObject.GetComponent<RagdollPart>().isDead)
				m_spikes.EndAttack(_collider.gameObject);
        }
	}
}
