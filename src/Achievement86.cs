/*
 * Counts Progress calls in a static counter; Update copies the count into progress and completes
 * when it equals exactly 3.
 */
using UnityEngine;

public class Achievement86 : BaseAchievement {

	private static int m_progress = 0;
	
	
	public Achievement86()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 3;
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
