/*
 * Counts Progress calls in a static counter; Update shows the count and completes once it reaches
 * 20 or more.
 */
using UnityEngine;

public class Achievement94 : BaseAchievement {

	private static int m_springJumps = 0;
	
	
	public Achievement94()
	{	
	}
	
	
	public override void Init()
	{
		m_springJumps = 0;
		m_curProgress = 0;
		m_maxProgress = 20;
	}
	
	
	public override void Update()
	{	
		m_curProgress = m_springJumps;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress()
	{
		m_springJumps ++;
	}
}
