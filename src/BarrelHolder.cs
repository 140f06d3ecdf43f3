/// <summary>
/// Barrel holder in the centre zone: its barrels (child "barrels") turn and hit as a saw does.
/// </summary>
public class BarrelHolder : Saw
{
	protected override string SpinningChild
	{
		get { return "barrels"; }
	}
}
