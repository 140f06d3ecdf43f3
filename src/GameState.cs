/// <summary>
/// Weapon states for BaseWeapon.ChangeState.
/// </summary>
public static class GameState
{
	public const int IDLE = BaseWeapon.S_AIM;
	public const int ATTACK = BaseWeapon.S_SHOT;
}
