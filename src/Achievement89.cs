/*
 * Counts Progress calls statically and completes at 1 or more, so the first Progress call
 * completes it at the next Update.
 */
using UnityEngine;

public class Achievement89 : BaseAchievement {

	private static int m_progres = 0;
	
	
	public Achievement89()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 1;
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
