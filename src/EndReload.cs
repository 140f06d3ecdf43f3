/*
 * A latch: TriggerEndReload raises a flag that stays up until ResetReloadTrigger.
 */
using UnityEngine;

public class EndReload : MonoBehaviour {
	private bool m_reloadEnded;

	public void TriggerEndReload() {
		m_reloadEnded = true;
	}

	public bool IsReloadEnded() {
		return m_reloadEnded;
	}

	public void ResetReloadTrigger() {
		m_reloadEnded = false;
	}
}
