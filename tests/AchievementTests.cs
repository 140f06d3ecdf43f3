using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	[Fact]
	public void AMineCounterCompletesAtThreeHitsInOneRoundPaysEurosAndIsKept()
	{
		NewPlayerInGame();
		CloseFirstTutorialMessage();
		PlaceMine(960);
		Run("frames 130");
		PlaceMine(500);
		PlaceMine(1400);
		GameObject[] mines = Engine.Roots.Where(r => r.name == "mine(Clone)").ToArray();
		Assert.Equal(3, mines.Length);

		// "First round" completes as the round starts; its panel then takes "Shrapnel".
		Run("call Game LoadGameScene", "frames 180");
		string screen = Run("screen");
		Assert.Contains("achievement2/caption: Shrapnel", screen);
		Assert.Contains("achievement2/reward: €1", screen);
		Hit(mines[0], "legL/legL1");
		Hit(mines[1], "legR/legR1");
		Assert.Equal(2f / 3f, GameHost.Find("Canvas/BaseGUI/achievement2/ach_progress").transform.localScale.x, 3);

		// The next round counts from 0 again: two hits do not complete it, the third does.
		Run("call Game StopPlay", "frames 120", "call Game LoadGameScene", "frames 60");
		Hit(mines[0], "legL/legL1");
		Hit(mines[1], "legR/legR1");
		Assert.Equal(0, PlayerMoney.GetEuros());
		Hit(mines[2], "armL/armL1");
		Assert.Equal(1, PlayerMoney.GetEuros());

		Restart();
		screen = Run("frames 30", "screen");
		Assert.Equal(1, PlayerMoney.GetEuros());
		Assert.True(GameSave.gameData.m_completedAchievements[3]);
		Assert.DoesNotContain("Shrapnel", screen);
	}

	[Fact]
	public void PlatformAchievementHalfOpensAtTheSixtiethCompletion()
	{
		ComeBackHavingCompleted(2, 59);
		Achievement1.MinePlaced();
		Run("frames 5");
		Assert.Equal(59u, GameSave.GetCompletedAchievementNum());
		Assert.DoesNotContain("HALF_ACHIEVEMENTS", SteamUserStats.Achievements);

		// When its completed animation ends the panel takes the next one.
		Assert.Contains("achievement1/caption: First round", Run("frames 130", "screen"));
		Achievement128.StartTest();
		Run("frames 5");
		Assert.Contains("HALF_ACHIEVEMENTS", SteamUserStats.Achievements);
		Assert.True(GameSave.IsSteamAchievementOpened(GameSave.A_HALF));
	}

	/// <summary>
	/// "Clean start": no wall for the first 30 seconds of a round. The clock starts with the round,
	/// stops at a wall for the rest of that round, and starts again from 0 in the next.
	/// </summary>
	[Fact]
	public void AWallFreeStartIsTimedFromTheRoundsStartAndAWallEndsIt()
	{
		ComeBackHavingCompleted(0, 13);
		Assert.Contains("achievement1/caption: Clean start", Run("screen"));
		Run("click 960 540", "key Escape", "frames 120");
		Seconds(31);
		Run("call Game LoadGameScene", "frames 60");
		Seconds(20);
		Run("touch ragdoll/body/body0 walls/wall_floor");
		Seconds(31);
		Assert.False(GameSave.gameData.m_completedAchievements[14]);

		Run("call Game StopPlay", "frames 120", "call Game LoadGameScene", "frames 60");
		Seconds(29);
		Assert.False(GameSave.gameData.m_completedAchievements[14]);
		Seconds(2);
		Assert.True(GameSave.gameData.m_completedAchievements[14]);
	}

	/// <summary>
	/// "Up the stakes": 7 units up from where the current streak of stake strikes began. A wall
	/// stake lines the body up with itself; a low one in one round, a high one in the next.
	/// </summary>
	[Fact]
	public void AStakeStreakIsMeasuredFromItsOwnStart()
	{
		ComeBackHavingCompleted(0, 41);
		Assert.Contains("achievement1/caption: Up the stakes", Run("screen"));
		Run("click 960 540", "key Escape", "frames 120");
		PlayerMoney.IncDollars(560);
		Place("CreateStake", 40, 150);
		Place("CreateStake", 40, 900);
		GameObject[] stakes = Engine.Roots.Where(r => r.name == "stake(Clone)").ToArray();
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 60");
		Strike(stakes[0]);
		Run("call Game StopPlay", "frames 120", "call Game LoadGameScene", "frames 60");
		Strike(stakes[1]);
		Assert.False(GameSave.gameData.m_completedAchievements[42]);

		// The low stake lowers the streak's start; the body is then lifted 7.5 units.
		Strike(stakes[0]);
		GameHost.Find("ragdoll").transform.position += new Vector3(0f, 7.5f, 0f);
		Run("frames 5");
		Assert.True(GameSave.gameData.m_completedAchievements[42]);
	}

	/// <summary>
	/// A player whose save has the achievements at positions first..last of the order complete
	/// comes back: the first panel shows the first one not complete.
	/// </summary>
	void ComeBackHavingCompleted(int first, int last)
	{
		Run("frames 30");
		for (int i = first; i <= last; i++) GameSave.CompleteAchievement(i);
		GameSave.Save();
		Restart();
		Run("frames 30");
	}

	/// <summary>
	/// Game time passing at 4 frames a second, to keep the test fast.
	/// </summary>
	static void Seconds(int seconds)
	{
		for (int i = 0; i < seconds * 4; i++) Engine.RunFrame(0.25f);
	}

	void PlaceMine(int x)
	{
		Place("CreateMine", x, 110);
	}

	/// <summary>
	/// A mine goes off on a live part (a part killed by an earlier blast no longer sets mines off).
	/// </summary>
	void Hit(GameObject mine, string part)
	{
		Engine.Touch(mine, GameHost.Find("ragdoll/" + part));
		Run("frames 10");
	}

	/// <summary>
	/// The body passes the stake's sensor, the stake's tip pierces it, then it is let go.
	/// </summary>
	void Strike(GameObject stake)
	{
		GameObject body = GameHost.Find("ragdoll/body/body0");
		Engine.Touch(stake.transform.Find("sensor").gameObject, body);
		Engine.Touch(stake.transform.Find("stake 1/animation/stake").gameObject, body);
		Run("frames 40");
		Engine.Touch(stake.transform.Find("sensorDeleteJoints").gameObject, body);
		Run("frames 5");
	}
}
