/*
 * Completes after lasers sit on a wall, the floor and the roof at once for 3 seconds in total.
 * AddLaser and RemoveLaser keep a static count per surface, and Update adds frame time while all
 * three counts are positive.
 */
using UnityEngine;

public class Achievement82 : BaseAchievement {

	private static int m_wall = 0;
	private static int m_floor = 0;
	private static int m_roof = 0;
	private int m_count;
	
	
	public Achievement82()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 3;
		m_count = 0;
	}
	
	
	public override void Update()
	{
		m_count = 0;
		if( m_wall > 0 )
			m_count++;
		if( m_floor > 0 )
			m_count++;
		if( m_roof > 0 )
			m_count++;
		
		if( m_count >= 3 )
			m_curProgress += Time.deltaTime;
		
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}
	
	
	public static void AddLaser( int placement )
	{
		// Left and right share one wall count, so one laser on each side gives a wall count of 2.
		if( placement == (int)Placement.LEFT || placement == (int)Placement.RIGHT )
			m_wall ++;
		else if( placement == (int)Placement.FLOOR )
			m_floor ++;
		else if( placement == (int)Placement.ROOF )
			m_roof ++;
	}
	
	
	public static void RemoveLaser( int placement )
	{
		if( placement == (int)Placement.LEFT || placement == (int)Placement.RIGHT )
			m_wall --;
		else if( placement == (int)Placement.FLOOR )
			m_floor --;
		else if( placement == (int)Placement.ROOF )
			m_roof --;
	}
}
