/*
 * A single Progress call raises a static flag, and the following Update completes the achievement
 * and fills progress to 1.
 */
using UnityEngine;

public class Achievement65 : BaseAchievement {

	private static bool m_done = false;
	
	
	public Achievement65()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 1f;
		m_done = false;
	}
	
	
	public override void Update()
	{
		if( m_done )
		{
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	
	public static void Progress()
	{
		m_done = true;
	}
}
