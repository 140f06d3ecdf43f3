using UnityEngine;

/// <summary>
/// Nothing triggers it, so it keeps the base behaviour and never completes.
/// </summary>
public class Achievement4 : BaseAchievement {

	public Achievement4()
	{
	}
}
