/*
 * Update copies the static Progress count into progress; completion needs the count to equal 10
 * exactly at an Update.
 */
using UnityEngine;

public class Achievement66 : BaseAchievement {

	private static int m_progres = 0;
	
	
	public Achievement66()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 10;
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
