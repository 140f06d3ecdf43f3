using UnityEngine;

/// <summary>
/// Counts rocket hits, restarted when the ragdoll touches a wall; 3 or more complete it.
/// </summary>
public class Achievement42 : BaseAchievement {

	private static int m_progres = 0;


	public Achievement42()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 3;
		m_progres = 0;
	}


	public override void Update()
	{
		m_curProgress = m_progres;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}


	public static void Progress( int weaponType )
	{
		if( weaponType == PlacementGrid.ROCKET )
			m_progres++;
	}


	public static void Reset()
	{
		m_progres = 0;
	}
}
