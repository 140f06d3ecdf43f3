using UnityEngine;

/// <summary>
/// Seconds held in gravity guns without a break; more than 30 complete it.
/// </summary>
public class Achievement57 : BaseAchievement {

	private static float m_time = 0;
	private static bool m_active = false;


	public Achievement57()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 30f;
		m_time = 0;
		m_active = false;
	}


	public override void Update()
	{
		if( m_active )
			m_time += Time.deltaTime;

		m_curProgress = m_time;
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
