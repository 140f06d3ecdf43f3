/// <summary>
/// The facing of a wall weapon; the scene sets it.
/// </summary>
public enum WeaponDirection
{
}
