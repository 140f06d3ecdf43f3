/*
 * Progress stores the given float as is; Update shows it and completes only when it equals exactly
 * 1.
 */
using UnityEngine;

public class Achievement93 : BaseAchievement {

	private static float m_prog = 0;
	
	
	public Achievement93()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 1f;
		m_prog = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_prog;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress( float val )
	{
		m_prog = val;
	}
}
