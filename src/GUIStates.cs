/// <summary>
/// The panels GUIManager.ShowGUI switches between (its BUILDING_GUI and INGAME_GUI).
/// </summary>
public enum GUIStates
{
	FREE_MODE = 1,
	IN_GAME = 2
}
