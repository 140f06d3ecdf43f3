using UnityEngine;

/// <summary>
/// Holds the number of bolts stuck in the ragdoll right now; 5 or more at once complete it.
/// </summary>
public class Achievement11 : BaseAchievement {

	private static int m_progress = 0;


	public Achievement11()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 5;
		m_progress = 0;
	}


	public override void Update()
	{
		m_curProgress = m_progress;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}


	public static void Progress( int val )
	{
		m_progress = val;
	}
}
