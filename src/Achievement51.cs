using UnityEngine;

/// <summary>
/// Nothing triggers it, so it keeps the base behaviour and never completes.
/// </summary>
public class Achievement51 : BaseAchievement {

	public Achievement51()
	{
	}
}
