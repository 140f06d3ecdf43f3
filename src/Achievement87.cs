/*
 * Completes after fire, laser and death ray are active together for 2 seconds in total. Each On
 * call sets its flag and restarts its 0.2-second timer, and Update counts all three timers down
 * and clears any flag whose timer has run out.
 */
using UnityEngine;

public class Achievement87 : BaseAchievement {

	private static bool m_fire = false;
	private static bool m_laser = false;
	private static bool m_deathray = false;

	private static float m_fireTime = 0.2f;
	private static float m_laserTime = 0.2f;
	private static float m_rayTime = 0.2f;
	
	private const float MAX_FIRE_TIME = 0.2f;
	private const float MAX_LASER_TIME = 0.2f;
	private const float MAX_RAY_TIME = 0.2f;

	private float m_counter;
	
	
	public Achievement87()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 2;
		m_fire = false;
		m_laser = false;
		m_deathray = false;
	}
	
	
	public override void Update()
	{
		m_fireTime -= Time.deltaTime;
		m_laserTime -= Time.deltaTime;
		m_rayTime -= Time.deltaTime;

		// A flag stays true only while its On call recurs within 0.2 seconds of the last one;
		// timers are cleared before the all-three check, so an expiring frame does not count.
		if( m_fireTime < 0 )
		{
			m_fireTime = 0;
			m_fire = false;
		}
		if( m_laserTime < 0 )
		{
			m_laserTime = 0;
			m_laser = false;
		}
		if( m_rayTime < 0 )
		{
			m_rayTime = 0;
			m_deathray = false;
		}
		
		if( m_fire && m_laser && m_deathray )
			m_curProgress += Time.deltaTime;
		
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}
	
	
	public static void FireOn()
	{
		m_fire = true;	
		m_fireTime = MAX_FIRE_TIME;
	}
	
	
	public static void LaserOn()
	{
		m_laser = true;
		m_laserTime = MAX_LASER_TIME;
	}
	
	
	public static void DeathrayOn()
	{
		m_deathray = true;
		m_rayTime = MAX_RAY_TIME;
	}
}
