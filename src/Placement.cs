/// <summary>
/// Where a weapon sits, as GridElement.PLACEMENT_* numbers it.
/// </summary>
public enum Placement
{
	FLOOR = 1,
	LEFT = 2,
	RIGHT = 3,
	ROOF = 4
}
