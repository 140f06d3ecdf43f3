/*
 * Counts Progress calls in a static counter; Update copies the count into progress and completes
 * once it reaches 3 or more.
 */
using UnityEngine;

public class Achievement62 : BaseAchievement {

	private static int m_progres = 0;
	
	
	public Achievement62()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 3;
		m_progres = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_progres;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress()
	{
		m_progres++;
	}
}
