/*
 * Counts Progress calls statically; each Update shows the count and completes when it equals 12,
 * the float maximum.
 */
using UnityEngine;

public class Achievement67 : BaseAchievement {

	private static int m_progres = 0;
	
	
	public Achievement67()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 12f;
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
		m_progres ++;
	}
}
