/*
 * Progress sets a static flag and opens the A_Discality Steam achievement; the next Update marks
 * completion with full progress.
 */
using UnityEngine;

public class Achievement80 : BaseAchievement {

	private static bool m_done = false;
	
	
	public Achievement80()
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
		// Skips the open request when it is already open.
		if( !GameSave.IsSteamAchievementOpened( GameSave.A_Discality ))
			GameSave.OpenSteamAchievement( GameSave.A_Discality );
	}
}
