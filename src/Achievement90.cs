/*
 * Counts consecutive Progress calls from the same weapon object and completes at 4; a different
 * weapon restarts the count at 1.
 */
using UnityEngine;

public class Achievement90 : BaseAchievement {

	private static int m_progress = 0;
	private static GameObject m_weapon; 
	
	
	public Achievement90()
	{	
	}
	
	
	public override void Init()
	{
		m_curProgress = 0;
		m_maxProgress = 4;
		m_progress = 0;
		m_weapon = null;
	}
	
	
	public override void Update()
	{
		m_curProgress = m_progress;
		if( m_curProgress == m_maxProgress )
			m_completed = true;
	}
	
	
	public static void Progress( GameObject weapon )
	{
		if( m_weapon != weapon )
		{
			m_progress = 0;
			m_weapon = weapon;
		}
		
		m_progress ++;
	}
	
	
	/// <summary>
	/// Attack types WALLS_WEAPONS and STAKE leave the streak as it is; any other type clears the
	/// count and the remembered weapon.
	/// </summary>
	public override void OnWeaponAttack( int type )
	{
		if( type == PlacementGrid.WALLS_WEAPONS )
		{
		}
		else if( type == PlacementGrid.STAKE )
		{
		}
		else
		{
			m_progress = 0;
			m_weapon = null;
		}
	}
}
