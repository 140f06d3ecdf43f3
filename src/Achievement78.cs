/*
 * Completes at progress 4. Progress must receive weapon types 8, 29 and 27 in that order, each
 * advancing a static step, and the disco trigger adds one more.
 */
using UnityEngine;

public class Achievement78 : BaseAchievement {

	private static int m_status = 0;
	private static bool m_disco = false;
	
	
	public Achievement78()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 4;
		m_disco = false;
		m_status = 0;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_status;

		if( m_disco )
			m_curProgress ++;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress( int weaponType )
	{
		// Out-of-order types are ignored without resetting, so 8, 5, 29 still reaches step 2.
		if( m_status == 0 && weaponType == 8 ) // SPABLE
			m_status = 1;
		else if( m_status == 1 && weaponType == 29 ) // TRI SPABLE
			m_status = 2;
		else if( m_status == 2 && weaponType == 27 ) // PARABOLA
			m_status = 3;
	}
	
	
	public static void TrigerDisco()
	{
		m_disco = true;
	}
}
