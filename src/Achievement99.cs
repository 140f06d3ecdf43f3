/*
 * Completes when 11 activations fall within the last second. AddActivation keeps only the latest
 * 11 timestamps, and Update counts those less than one second old.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement99 : BaseAchievement {
	
	private static List<float> m_activations = new List<float>();
	
	private const float MAX_TIME_OFFSET = 1f;
	
	
	public Achievement99()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 11;
		
		m_activations.Clear();
	}
	
	
	public override void Update()
	{
		int result = 0;
		
		for( int i = 0; i < m_activations.Count; i++ )
		{
			// With Time.time at 5.0, a stamp of 4.2 counts and 3.9 does not.
			if( m_activations[i] + MAX_TIME_OFFSET > Time.time  )
				result ++;
		}
		
		m_curProgress = result;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void AddActivation( float time )
	{
		m_activations.Add( time );
		if( m_activations.Count > 11 )
			m_activations.RemoveAt( 0 );
	}	
}
