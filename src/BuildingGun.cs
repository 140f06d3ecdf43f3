/// <summary>
/// The weapon ids of the building panel's buttons, as PlacementGrid numbers them.
/// </summary>
public enum BuildingGun
{
	/// <summary>
	/// Each member takes its value from the matching PlacementGrid constant, so casting a member to
	/// int gives the weapon type that the grid and the weapons use. For example,
	/// (int)BuildingGun.MINE equals PlacementGrid.MINE, and changing a grid constant carries over
	/// here.
	/// </summary>
	MINE = PlacementGrid.MINE,
	SPRING = PlacementGrid.SPRING,
	SPRING_L = PlacementGrid.SPRING_L,
	SPRING_R = PlacementGrid.SPRING_R,
	CROSSBOW = PlacementGrid.CROSSBOW,
	MINIGUN = PlacementGrid.MINIGUN,
	GUN = PlacementGrid.GUN,
	/// <summary>
	/// Some names differ from the grid's: GRAV_GUN is the grid's GRAVITY, WATER is its WATER_POOL,
	/// and SPIKE is its SPICKE.
	/// </summary>
	GRAV_GUN = PlacementGrid.GRAVITY,
	TELEPORT = PlacementGrid.TELEPORT,
	AXE = PlacementGrid.AXE,
	SAW = PlacementGrid.SAW,
	BLOCK = PlacementGrid.BLOCK,
	HOOK = PlacementGrid.HOOK,
	LIGHTNING = PlacementGrid.LIGHTNING,
	FIREGUN = PlacementGrid.FIREGUN,
	ROCKET = PlacementGrid.ROCKET,
	STAKE = PlacementGrid.STAKE,
	BARREL = PlacementGrid.BARREL,
	SHOTGUN = PlacementGrid.SHOTGUN,
	WATER = PlacementGrid.WATER_POOL,
	DISCO = PlacementGrid.DISCO,
	SAW_GUN = PlacementGrid.SAWGUN,
	DEATH_RAY = PlacementGrid.DEATHRAY,
	SPIKE = PlacementGrid.SPICKE,
	BLACK_HOLE = PlacementGrid.BLACKHOLE,
	LASER = PlacementGrid.LASER,
	ZERO_GRAV = PlacementGrid.ZERO_GRAVITY,
	GRANATOMET = PlacementGrid.GRANATOMET,
	ACID = PlacementGrid.ACID,
	MONSTRO = PlacementGrid.MONSTRO,
	ICE_GUN = PlacementGrid.ICEGUN,
	MINI_LASER = PlacementGrid.MINI_LASER
}
