using UnityEngine;

/// <summary>
/// Zero gravity ending calls Stop; Stop does nothing, so it does not complete by itself.
/// </summary>
public class Achievement111 : BaseAchievement {

	public Achievement111()
	{
	}


	public static void Stop()
	{
	}
}
