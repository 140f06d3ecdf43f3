using UnityEngine;

/// <summary>
/// Zero gravity ending calls Stop; what it would measure is not in the game's code, so Stop does
/// nothing and it does not complete by itself.
/// </summary>
public class Achievement111 : BaseAchievement {

	public Achievement111()
	{
	}


	public static void Stop()
	{
	}
}
