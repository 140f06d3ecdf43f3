using UnityEngine;

/// <summary>
/// No trigger for it is in the game's code, so it keeps the base behaviour and never completes.
/// </summary>
public class Achievement20 : BaseAchievement {

	public Achievement20()
	{
	}
}
