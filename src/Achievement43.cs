using UnityEngine;

/// <summary>
/// Complete once a rocket hits the ragdoll while it rides a rocket.
/// </summary>
public class Achievement43 : BaseAchievement {

	private static bool m_done = false;


	public Achievement43()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 1f;
		m_done = false;
	}


	public override void Update()
	{
		if( m_done )
		{
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}


	public static void Progress()
	{
		m_done = true;
	}
}
