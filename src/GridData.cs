/// <summary>
/// Placement masks (PlacementGrid zones) and the placements GridElement.GetMyPlacement returns.
/// </summary>
public static class GridData
{
	public const int zoneAll = 255;
	public const int zoneAllForBoss = 253;

	public const int zoneCenter = GridElement.PLACEMENT_CENTER;
	public const int zoneDown = GridElement.PLACEMENT_FLOOR;
	public const int zoneDownUp = GridElement.PLACEMENT_CEILING;
}
