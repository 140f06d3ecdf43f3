using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : GameTest
{
	/// <summary>
	/// Texts whose keys differ from the words shown, so a key missing from the table would show.
	/// </summary>
	static readonly string[] s_texts =
	{
		"Canvas/doors/doorRight/options/t_general: GENERAL",
		"Canvas/BuildingGUI/CategoryInfo/name: Explosives",
		"Canvas/BaseGUI/achievement1/caption: Sapper",
		"Canvas/BaseGUI/achievement1/description: Place a mine.",
	};

	[Fact]
	public void TheMenuAndThePanelsShowTheirTextsFromTheTable()
	{
		string[] screen = Run("frames 30", "screen").Split('\n');
		foreach (string text in s_texts) Assert.Contains(text, screen);
		NewPlayerInGame();
		Assert.Contains("tutorial(Clone)/1/text: Welcome!", Run("screen"));
	}

	[Fact]
	public void ChoosingALanguageInTheOptionsMakesTheTextsReadAgain()
	{
		Run("frames 30", "call Canvas OptionsShow", "frames 30");
		// Subscribers of three classes: the menu, an achievement panel, the building screen.
		string[] paths = { "doors/doorRight/options/t_general", "BaseGUI/achievement1/caption", "BuildingGUI/ClearZonesPanel/Clear_all/Text" };
		foreach (string path in paths) Text(path).text = "x";

		Assert.Equal("", Run("call Canvas SetLanguage Canvas/doors/doorRight/options/lang"));
		Assert.Equal("GENERAL", Text(paths[0]).text);
		Assert.Equal("Sapper", Text(paths[1]).text);
		Assert.Equal("All", Text(paths[2]).text);
	}

	/// <summary>
	/// A Text under the Canvas, shown or not.
	/// </summary>
	static Text Text(string path)
	{
		return GameObject.Find("Canvas").transform.Find(path).GetComponent<Text>();
	}
}
