using UnityEngine;

/// <summary>
/// Counts tesla hits; 10 or more complete it.
/// </summary>
public class Achievement55 : BaseAchievement {

	private static int m_progres = 0;


	public Achievement55()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 10;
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
