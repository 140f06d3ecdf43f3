/*
 * Counts Progress calls in a static counter; Update copies the count into progress and completes
 * when it equals exactly 5.
 */
using UnityEngine;

public class Achievement61 : BaseAchievement {

	private static int m_progress;
	
	
	public Achievement61()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 5f;
		m_progress = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_progress;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress()
	{
		m_progress++;
	}
}
