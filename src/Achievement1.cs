/*
 * MinePlaced raises a static flag from anywhere; the next Update turns it into completion, and
 * Init lowers it again.
 */
using UnityEngine;

/// <summary>
/// Complete once a mine is placed.
/// </summary>
public class Achievement1 : BaseAchievement {

	private static bool m_done = false;


	public Achievement1()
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
			// Progress jumps from 0 straight to 1.
			m_curProgress = m_maxProgress;
		}
	}


	public static void MinePlaced()
	{
		m_done = true;
	}
}
