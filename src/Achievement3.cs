using UnityEngine;

/// <summary>
/// Counts mine hits on the ragdoll; 3 or more complete it.
/// </summary>
public class Achievement3 : BaseAchievement {

	private static int m_progres = 0;


	public Achievement3()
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


	public static void Progress()
	{
		m_progres++;
	}
}
