/*
 * Update mirrors the static Progress count into progress and completes once it equals exactly 8;
 * Init resets the count.
 */
using UnityEngine;

public class Achievement71 : BaseAchievement {

	private static int m_progres = 0;
	
	
	public Achievement71()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 8;
		m_progres = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_progres;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress()
	{
		m_progres++;
	}
}
