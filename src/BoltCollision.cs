using UnityEngine;

/// <summary>
/// Crossbow bolt. It sticks in the first live part or wall it touches; a part takes the crossbow's
/// damage. Either hit is handed to the bolt manager, which removes the bolt later. Dead parts are
/// passed through.
/// </summary>
public class BoltCollision : MonoBehaviour {
	private Crossbow m_crossbow;
	private bool m_stuck;

	public void SetCrossbow(Crossbow crossbow) {
		m_crossbow = crossbow;
	}

	void OnTriggerEnter2D(Collider2D _collider) {
		if (m_stuck) {
			return;
		}
		if (_collider.gameObject.tag == "Player") {
			RagdollPart part = _collider.gameObject.GetComponent<RagdollPart>();
			if (part.isDead) {
				return;
			}
			Stick();
			// Parented so the bolt stays in the part as the ragdoll moves.
			transform.parent = _collider.gameObject.transform;
			m_crossbow.DealDamage(part);
			GameObject.Find("Managers").GetComponent<CrossbowBoltManager>().AddAsHit(gameObject, true);
		} else if (_collider.gameObject.tag == "walls") {
			Stick();
			GameObject.Find("Managers").GetComponent<CrossbowBoltManager>().AddAsHit(gameObject);
		}
	}

	void Stick() {
		// Destroy is deferred to the end of the frame, so the flag also stops a second contact in
		// the same frame.
		m_stuck = true;
		Destroy(GetComponent<Rigidbody2D>());
	}
}
