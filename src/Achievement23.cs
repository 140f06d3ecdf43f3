using UnityEngine;

/// <summary>
/// Nothing triggers it, so it keeps the base behaviour and never completes.
/// </summary>
public class Achievement23 : BaseAchievement {

	public Achievement23()
	{
	}
}
