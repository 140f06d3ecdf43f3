/// <summary>
/// Axe holder in the centre zone: its axes (child "axes") turn and hit as a saw does.
/// </summary>
public class AxeHolder : Saw
{
	protected override string SpinningChild
	{
		get { return "axes"; }
	}
}
