/*
 * Times a chain of Start calls. Each Start resets a gap timer, and once more than 0.6 seconds pass
 * without another Start, Update calls Stop; the achievement completes once the chain passes 10
 * seconds.
 */
using UnityEngine;

public class Achievement81 : BaseAchievement
{
	private static float m_time = 0;


	private static float m_delay = 0;
	private const float MAX_DELAY = 0.6f;
	
	private static bool m_started = false;
	
	public Achievement81()			
	{			
	}


	public override void Init()
	{
		m_started = false;
		m_time = 0;
		m_curProgress = 0;
		m_maxProgress = 10;
	}
	
	
	public override void Update()
	{
		if( m_started )
		{
			m_delay += Time.deltaTime;
			m_time += Time.deltaTime;
		}
		
		if( m_delay > MAX_DELAY )
			Stop();
		
		m_curProgress = m_time;
		if( m_curProgress > m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Start()
	{
		// Only a new chain zeroes the time, so Start calls during a running chain keep adding to
		// it.
		if( !m_started )
			m_time = 0;

		m_started = true;
		m_delay = 0;
	}
	
	
	public static void Stop()
	{
		m_started = false;
		m_delay = 0;
	}
}
