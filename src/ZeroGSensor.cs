/*
 * Trigger sensor that passes each living ragdoll part tagged Player that enters it to the
 * ZeroGravity given by Init.
 */
using UnityEngine;

public class ZeroGSensor : MonoBehaviour {

	private ZeroGravity m_zeroG;

	public void Init(ZeroGravity zeroG) {
		m_zeroG = zeroG;
	}

	void OnTriggerEnter2D(Collider2D _collision) {
		string tag = _collision.gameObject.tag;

		// Objects tagged Player must carry a RagdollPart, and Init must have run before the first
		// trigger.
		if (   tag == "Player"
		    && !_collision.gameObject.GetComponent<RagdollPart>().isDead
		)
		{
			m_zeroG.Trigger(_collision.gameObject.GetComponent<RagdollPart>());
		}
}

}
