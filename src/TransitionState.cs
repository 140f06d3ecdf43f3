/// <summary>
/// The modes ClearScreen runs between rounds (its NEW_RAGDOLL, LOAD_SANDBOX and LOAD_GAME).
/// </summary>
public enum TransitionState
{
	LOAD_NEW_SCENE = 6,
	LOAD_SAVE_1 = 7,
	LOAD_SAVE_2 = 8
}
