using UnityEngine;

/// <summary>
/// Adds up the distance homing rockets fly; 500 or more complete it.
/// </summary>
public class Achievement41 : BaseAchievement {

	private static float m_distance = 0;


	public Achievement41()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 500;
		m_distance = 0;
	}


	public override void Update()
	{
		m_curProgress = m_distance;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}


	public static void Progress( float dist )
	{
		m_distance += dist;
	}
}
