/// <summary>
/// The weapon sound groups of WeaponSound's WeaponSoundSelector list.
/// </summary>
public enum WeaponSoundType
{
	BARREL_ROCKET_EXPLODE,
	CROSSBOW_SHOOT,
	CUBE_TELEPORT_EXPL,
	LASER_WALL_IDLE,
	ROCKET_CHICKEN,
	SPIKES_ATTACK,
	SPIKES_HIDE,
	SPRING_EXPLODE,
	STAKE_ATTACK,
	STAKE_HIDE,
	TESLA_HIT,
	TORN_LIMB,
	WATER_SPLASH
}
