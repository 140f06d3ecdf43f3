using UnityEngine;

/// <summary>
/// Complete once a minigun mounted on the block fires its last round.
/// </summary>
public class Achievement34 : BaseAchievement {

	private static bool m_done = false;


	public Achievement34()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 1f;
		m_done = false;
	}


	public override void Update()
	{
		if( m_done )
		{
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}


	public static void Progress( int weaponType )
	{
		if( weaponType == PlacementGrid.MINIGUN )
			m_done = true;
	}
}
