/// <summary>
/// Four speed options in declared order; DEFAULT is 0, so an unset value means DEFAULT.
/// </summary>
public enum GameSpeed
{
	DEFAULT,
	SLOW_0_25,
	SLOW_0_50,
	FAST_2_00
}
