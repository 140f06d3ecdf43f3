/*
 * Plays a new player's first session from the main menu: one mine placed, one round played and
 * stopped. It checks the Steam achievement, the dollars and the completed-achievement count, then
 * restarts and expects the same dollars and count from the save.
 */
using Steamworks;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void ANewPlayerPlaysARoundAndFindsMoneyAndAchievementKept()
	{
		Assert.Contains("mainMenuButtons/play/Text: PLAY", Run("frames 30", "screen"));
		NewPlayerInGame();
		CloseFirstTutorialMessage();
		Place("CreateMine", 960, 110);
		Assert.Contains("FIRST_ACHIEVEMENT", SteamUserStats.Achievements);
		// The mine's 75 dollars are taken and 170 are added by the time it is placed, leaving 170.
		Assert.Equal(75 - 75 + 170, PlayerMoney.GetDollars());

		Run("call Game LoadGameScene", "frames 60", "touch mine(Clone) ragdoll/legL/legL1", "frames 60");
		Assert.Equal("900", Get<UnityEngine.UI.Text>("Canvas/HealthGUI/health_val").text);
		Run("frames 150", "call Game StopPlay", "frames 120");
		Assert.Equal("2", Get<UnityEngine.TextMesh>("ragdoll/body/body0/number").text);
		int dollars = PlayerMoney.GetDollars();
		uint completed = GameSave.GetCompletedAchievementNum();
		// At least one achievement is done by now. Restart must bring back exactly this count and
		// these dollars.
		Assert.True(completed >= 1);

		Restart();
		Run("frames 30");
		Assert.Equal(dollars, PlayerMoney.GetDollars());
		Assert.Equal(completed, GameSave.GetCompletedAchievementNum());
	}
}
