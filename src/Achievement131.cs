using UnityEngine;

/// <summary>
/// Complete once everything is cleared from the grid.
/// </summary>
public class Achievement131 : BaseAchievement {

	private static bool m_done = false;


	public Achievement131()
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
