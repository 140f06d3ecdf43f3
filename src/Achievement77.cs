/*
 * Start enables counting and Update adds frame time to a static timer while it is enabled.
 * Progress completes once the timer passes 30 seconds, and Stop zeroes the timer.
 */
using UnityEngine;

public class Achievement77 : BaseAchievement
{
	private static float m_time = 0;
	private static bool m_active = false;
	
	
	
	public Achievement77()			
	{			
	}
	

	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 30f;
		m_time = 0;
	}
	
	
	public override void Update()
	{
		if( m_active )
		{
			m_time += Time.deltaTime;
			m_curProgress = m_time;
		}
		
		if( m_curProgress > m_maxProgress )
			m_completed = true;
		

	}
	
	
	public static void Start()
	{
		m_active = true;
	}
	
	
	public static void Stop()
	{
		m_active = false;
		m_time = 0;
	}
}
