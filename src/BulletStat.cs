using UnityEngine;

/// <summary>
/// Damage a bullet carries. RagdollPart deals it on the first contact and clears m_isActive, so
/// a bullet hurts once.
/// </summary>
public class BulletStat : MonoBehaviour {
	public bool m_isActive = true;
	public float m_damage;
	public float m_impulse;
	public int m_type;
}
