/*
 * Progress sets a static flag and opens the A_Gravitality Steam achievement; the next Update turns
 * the flag into completion and full progress.
 */
using UnityEngine;

public class Achievement60 : BaseAchievement {

	private static bool m_done = false;


	
	public Achievement60()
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
		// The check lets repeat calls skip the open request.
		if( !GameSave.IsSteamAchievementOpened( GameSave.A_Gravitality ))
			GameSave.OpenSteamAchievement( GameSave.A_Gravitality );
	}
}
