/*
 * Counts Progress calls in a static counter; Update copies the count into progress and completes
 * when it equals exactly 5.
 */
using UnityEngine;


public class Achievement9 : BaseAchievement {

	private static int m_counter;
	
	
	public Achievement9()
	{	
	}
	
	
	public override void Init()
	{
		m_counter = 0;
		m_curProgress = 0;
		m_maxProgress = 5f;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_counter;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress()
	{
		m_counter ++;
	}
}
