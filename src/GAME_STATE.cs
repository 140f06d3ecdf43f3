/// <summary>
/// Three states in declared order; NONE is value 0, so an unset field reads NONE.
/// </summary>
public enum GAME_STATE
{
	NONE,
	MENU,
	GAME
}
