/*
 * Counts Progress calls in a static counter; Update copies the count into progress and completes
 * once it reaches 10 or more.
 */
using UnityEngine;

public class Achievement85 : BaseAchievement	{

	private static int m_progress = 0;
	
	
	public Achievement85()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 10;
		m_progress = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_progress;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress()
	{
		m_progress++;
	}
}
