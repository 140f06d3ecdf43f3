/// <summary>
/// The facing of a weapon (Spikes); the scene sets it.
/// </summary>
public enum WeaponDirection
{
}
