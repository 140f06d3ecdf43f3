/*
 * Counts Progress calls in a static counter; Update copies the count into progress and completes
 * when it equals exactly 2.
 */
using UnityEngine;

public class Achievement98 : BaseAchievement
{		
	private static int m_prog = 0;
	
	
	public Achievement98()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 2;
		m_prog = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_prog;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress()
	{
		m_prog ++;
	}
}
