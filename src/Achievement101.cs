using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts the different mini-laser rays that hit the ragdoll; 3 or more complete it.
/// </summary>
public class Achievement101 : BaseAchievement {

	private static List<GameObject> m_rays = new List<GameObject>();


	public Achievement101()
	{
	}


	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 3;
		m_rays.Clear();
	}


	public override void Update()
	{
		m_curProgress = m_rays.Count;
		if( m_curProgress >= m_maxProgress )
			m_completed = true;
	}


	public static void Progress( GameObject ray )
	{
		if( !m_rays.Contains( ray ) )
			m_rays.Add( ray );
	}
}
