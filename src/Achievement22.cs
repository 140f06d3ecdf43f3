using UnityEngine;

/// <summary>
/// Complete once the head dies to the axe.
/// </summary>
public class Achievement22 : BaseAchievement {

	private static bool m_done = false;


	public Achievement22()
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


	public static void Progress()
	{
		m_done = true;
	}
}
