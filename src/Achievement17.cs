using UnityEngine;

/// <summary>
/// Seconds in a row without the ragdoll touching a wall, counted from the start of the round; more
/// than 10 complete it.
/// </summary>
public class Achievement17 : BaseAchievement {

	private static float m_time = 0;
	private static bool m_active = false;


	public Achievement17()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 10f;
		m_time = 0;
		m_active = false;
	}


	public override void GameStart()
	{
		m_active = true;
	}


	public override void Update()
	{
		if( m_active )
			m_time += Time.deltaTime;

		m_curProgress = m_time;
		if( m_curProgress > m_maxProgress )
			m_completed = true;
	}


	/// <summary>
	/// Starts the count again from 0; the clock keeps running.
	/// </summary>
	public static void Reset()
	{
		m_time = 0;
	}
}
