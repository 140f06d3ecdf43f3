using UnityEngine;

public class Achievement91 : BaseAchievement {
	
	private static Vector3 m_initPos = new Vector3();
	private static bool m_started = false;
	
	
	public Achievement91()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 7f;
		m_started = false;
	}
	
	
	public override void Update()
	{
		if( m_started )
		{
			Ragdoll ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
			if( ragdoll )
			{
				// Height gained above the stored start point, clamped at 0; 7 units up completes
				// it.
				m_curProgress = ragdoll.GetPos().y - m_initPos.y;
				if( m_curProgress < 0 )
					m_curProgress = 0;
			}
		}
		
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress( Vector2 pos )
	{
	}
	
	
	/// <summary>
	/// Type 17 starts a streak at the ragdoll's position, or lowers the streak's start point if the
	/// ragdoll is below it; type 36 changes nothing, any other stops and clears progress.
	/// </summary>
	public override void OnWeaponAttack( int type )
	{
		if( type == PlacementGrid.STAKE )
		{
			Ragdoll ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
			// Within a streak the start point only ever moves down, so its lowest position is used.
			if( !m_started || ragdoll.GetPos().y < m_initPos.y )
				m_initPos = ragdoll.GetPos();
			m_started = true;
		}
		else if( type == PlacementGrid.WALLS_WEAPONS )
		{
		}
		else
		{
			m_started = false;
			m_curProgress = 0;
		}
	}
}
