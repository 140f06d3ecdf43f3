using UnityEngine;

/// <summary>
/// Adds up damage taken on a hook; 500 or more complete it.
/// </summary>
public class Achievement54 : BaseAchievement {

	private static float m_damage = 0;


	public Achievement54()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 500;
		m_damage = 0;
	}


	public override void Update()
	{
		m_curProgress = m_damage;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}


	public static void Progress( float dmg )
	{
		m_damage += dmg;
	}
}
