/*
 * Static flags record which of four placement kinds AddPlacement has seen: left wall, right wall,
 * floor and ceiling. Update counts the set flags and completes when all four are set.
 */
using UnityEngine;

public class Achievement7 : BaseAchievement {

	private static bool m_lWall = false;
	private static bool m_rWall = false;
	private static bool m_floor = false;
	private static bool m_roof = false;
	
	
	public Achievement7()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 4f;
		
		m_lWall = false;
		m_rWall = false;
		m_floor = false;
		m_roof = false;
	}
	
	
	public override void Update()
	{
		// Recounted from zero each frame, so progress equals the number of flags set, 0 to 4.
		m_curProgress = 0;
		
		if( m_lWall )
			m_curProgress ++;
		if( m_rWall )
			m_curProgress ++;
		if( m_floor )
			m_curProgress ++;
		if( m_roof )
			m_curProgress ++;
		
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void AddPlacement( int type )
	{
		// Unlisted types are ignored, and repeating one type adds nothing.
		switch( type )
		{
		case GridElement.PLACEMENT_L_WALL:
			m_lWall = true;
			break;
		case GridElement.PLACEMENT_R_WALL:
			m_rWall = true;
			break;
		case GridElement.PLACEMENT_CEILING:
			m_roof = true;
			break;
		case GridElement.PLACEMENT_FLOOR:
			m_floor = true;
			break;
		}
	}
}
