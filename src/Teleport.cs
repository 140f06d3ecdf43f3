using UnityEngine;

/// <summary>
/// One teleport of a pair, made by TeleportManager. It does not attack.
/// </summary>
public class Teleport : BaseWeapon
{
	bool m_first;

	public void Init(bool isFirst)
	{
		m_first = isFirst;
	}

	public bool IsFirst()
	{
		return m_first;
	}

	/// <summary>
	/// No aim and shot cycle starts.
	/// </summary>
	public override void PlayMode()
	{
		m_collider.enabled = false;
	}
}
