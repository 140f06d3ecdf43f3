/*
 * Completes once both a fire trigger and a cold trigger have happened, each kept in a static flag;
 * Update recounts the two flags into progress 0 to 2.
 */
using UnityEngine;

public class Achievement70 : BaseAchievement {

	private static bool m_fire = false;
	private static bool m_cold = false;
	private static GameObject m_fireWater;
	private static GameObject m_iceWater;
	
	
	public Achievement70()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 2;
		
		m_cold = false;
		m_fire = false;
		m_fireWater = null;
		m_iceWater = null;
	}
	
	
	public override void Update()
	{
		m_curProgress = 0;
		
		if( m_fire )
			m_curProgress ++;
		if( m_cold )
			m_curProgress ++;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void TrigerFire( GameObject water )
	{
		// A water object already recorded for cold cannot also count as fire, and the reverse
		// holds in TrigerCold.
		if( m_fireWater != water && water != m_iceWater )
		{
			m_fire = true;
			m_fireWater = water;
		}
	}
	
	
	public static void TrigerCold( GameObject water )
	{
		if( m_iceWater != water && water != m_fireWater )
		{
			m_cold = true;
			m_iceWater = water;
		}
	}
}
