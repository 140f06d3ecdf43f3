/*
 * Progress adds damage values into a static float total; Update shows it and completes once it
 * reaches 500 or more.
 */
using UnityEngine;

public class Achievement79 : BaseAchievement {

	private static float m_damage = 0;
	
	
	public Achievement79()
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
