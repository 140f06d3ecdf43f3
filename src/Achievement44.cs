using UnityEngine;

/// <summary>
/// Nothing triggers it, so it keeps the base behaviour and never completes.
/// </summary>
public class Achievement44 : BaseAchievement {

	public Achievement44()
	{
	}
}
