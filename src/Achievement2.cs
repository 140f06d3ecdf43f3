using UnityEngine;

/// <summary>
/// Complete once a mine explodes on the ragdoll.
/// </summary>
public class Achievement2 : BaseAchievement {

	private static bool m_done = false;


	public Achievement2()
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


	public static void MineExploded()
	{
		m_done = true;
	}
}
