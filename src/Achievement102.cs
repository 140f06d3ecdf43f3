using UnityEngine;

/// <summary>
/// Holds the share of the ragdoll's health lost; all of it (1) completes it.
/// </summary>
public class Achievement102 : BaseAchievement {

	private static float m_progress = 0;


	public Achievement102()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 1;
		m_progress = 0;
	}


	public override void Update()
	{
		m_curProgress = m_progress;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}


	public static void Progress( float val )
	{
		m_progress = val;
	}
}
