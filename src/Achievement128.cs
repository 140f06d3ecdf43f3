/*
 * StartTest raises a static flag; the next Update marks the achievement complete with full
 * progress, and Init lowers the flag.
 */
using UnityEngine;

/// <summary>
/// Complete once a round is started.
/// </summary>
public class Achievement128 : BaseAchievement {

	/// <summary>
	/// Static, so StartTest needs no instance.
	/// </summary>
	private static bool m_done = false;


	public Achievement128()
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


	public static void StartTest()
	{
		m_done = true;
	}
}
