/*
 * Progress stores the given float as is rather than adding to it; Update shows it and completes
 * only when it is exactly 1, so 0.99 never completes.
 */
using UnityEngine;

public class Achievement69 : BaseAchievement {

	private static float m_progress = 0;
	
	
	public Achievement69()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 1;
		m_progress = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_progress;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress( float val )
	{
		m_progress = val;
	}
}
