using UnityEngine;

/// <summary>
/// Flag set from an animation event at the end of an attack clip and read and cleared by polling
/// code.
/// </summary>
public class AttackEnded : MonoBehaviour {
	private bool m_attackEnded;

	public void TriggerAttackEnded() {
		m_attackEnded = true;
	}

	public bool IsEnded() {
		return m_attackEnded;
	}

	public void Reset() {
		m_attackEnded = false;
	}
}
