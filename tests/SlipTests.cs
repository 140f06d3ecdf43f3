using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The plain slips mended in the first commit's code (issue 9), each through the game.
/// </summary>
public class SlipTests : GameTest
{
	static Ragdoll Ragdoll => GameHost.Find("Game").GetComponent<Game>().GetRagdoll();

	/// <summary>
	/// A new player with a mine on the floor under the ragdoll (and any other weapon bought on the
	/// way), the round started.
	/// </summary>
	void RoundWithMine(params string[] more)
	{
		NewPlayerInGame();
		CloseFirstTutorialMessage();
		Place("CreateMine", 960, 110);
		Run(more);
		Run("call Game LoadGameScene", "frames 60");
	}

	[Fact]
	public void AnExplosionReachesThePartAfterOneThatDies()
	{
		RoundWithMine();
		// Physics is not simulated: the ragdoll is put down with its middle on the mine.
		Vector3 blast = GameHost.Find("mine(Clone)").transform.Find("radius_renderer").position;
		Ragdoll.transform.position += blast - GameHost.Find("ragdoll/body/body1").transform.position;
		Run("touch mine(Clone) ragdoll/legL/legL1");
		// The left forearm dies in the blast; the right upper arm after it is hurt and pushed alike.
		Assert.True(Get<RagdollPart>("ragdoll/armL/armL1").isDead);
		RagdollPart left = Get<RagdollPart>("ragdoll/armL/armL0"), right = Get<RagdollPart>("ragdoll/armR/armR0");
		Assert.Equal(left.GetDamage(), right.GetDamage(), 2);
		Assert.NotEqual(Vector2.zero, right.rigidbody.velocity);
	}

	[Fact]
	public void DamageToAllAlivePartsReachesThePartAfterOneThatDies()
	{
		NewPlayerInGame();
		Ragdoll.AllAlivePartsTakeDamage(900f, PlacementGrid.MINE, Vector2.zero, null);
		// The forearms (800) die; every other part takes the 900.
		Assert.Equal(10, Ragdoll.GetPartsOfRagdoll().Count);
		Assert.All(Ragdoll.GetPartsOfRagdoll(), part => Assert.Equal(900f, part.GetDamage()));
	}

	[Fact]
	public void TheComboCountsTheHitThatOpensItOnce()
	{
		RoundWithMine();
		Run("touch mine(Clone) ragdoll/legL/legL1", "frames 1");
		Assert.Equal("900", Get<UnityEngine.UI.Text>("Canvas/HealthGUI/health_val").text);
		Assert.StartsWith("900 ", Get<UnityEngine.UI.Text>("Canvas/combo/Text").text);
	}

	[Fact]
	public void AStakeStopsEveryPartOfTheRagdoll()
	{
		RoundWithMine("call PlayerMoney IncDollars 280", "call PlacementGrid CreateStake", "mouse 40 600", "frames 10", "click 40 600", "frames 10");
		// The mine throws the shin up; then the body passes the stake's sensor.
		Run("touch mine(Clone) ragdoll/legL/legL1");
		RagdollPart shin = Get<RagdollPart>("ragdoll/legL/legL1");
		Assert.NotEqual(Vector2.zero, shin.rigidbody.velocity);
		Run("touch stake(Clone)/sensor ragdoll/body/body0");
		Assert.Equal(Vector2.zero, shin.rigidbody.velocity);
	}

	[Fact]
	public void BothRimsOfAWaterPoolHaveTheirUVs()
	{
		NewPlayerInGame();
		Run("call PlayerMoney IncDollars 300", "call PlacementGrid CreateWhaterBlock", "frames 1");
		foreach (string rim in new[] { "waterBorder", "waterBorder2" })
		{
			Mesh mesh = Get<MeshFilter>("water_pool(Clone)/water/" + rim).mesh;
			Assert.True(mesh.uv.Length == mesh.vertices.Length, rim + ": " + mesh.uv.Length + " UVs for " + mesh.vertices.Length + " vertices");
		}
	}

	[Fact]
	public void StoppingARoundForgetsTheBoltsThatHit()
	{
		RoundWithMine("call PlayerMoney IncDollars 150", "call PlacementGrid CreateCrossbow", "mouse 40 600", "frames 10", "click 40 600", "frames 10");
		// The crossbow shoots at the ragdoll; its bolt sticks in the body.
		Run("frames 60", "touch bolt ragdoll/body/body1", "call Game StopPlay", "frames 5");
		Assert.Null(GameHost.Find("bolt"));
		FieldInfo hits = typeof(CrossbowBoltManager).GetField("m_arrHit", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Empty((List<GameObject>)hits.GetValue(Get<CrossbowBoltManager>("Managers")));
	}

	[Fact]
	public void ASpeedKeyAsTheGamePausesOnlySetsTheSpeedToResumeAt()
	{
		RoundWithMine();
		Game game = Get<Game>("Game");
		foreach ((string key, float speed) in new[] { ("Alpha1", 0.25f), ("Alpha2", 0.5f), ("Alpha3", 1f), ("Alpha4", 2f) })
		{
			Run("key Space", "key " + key, "frames 90");
			Assert.Equal(0f, game.m_timeSpeed);
			Run("key Space", "frames 90");
			Assert.Equal(speed, game.m_timeSpeed);
		}
	}

	[Fact]
	public void EscapeOpensTheMenuAfterTheCartoonAndAfterSandbox()
	{
		const string MENU = "mainMenuButtons/play/Text: PLAY";
		// A first run's menu has no SANDBOX; Escape during the intro and then the cartoon's end
		// both go to play.
		Assert.DoesNotContain("SANDBOX", Run("frames 30", "screen"));
		Run("key Escape", "frames 360");
		Assert.Contains(MENU, Run("key Escape", "frames 60", "screen"));
		Run("call GameSave OpenSandbox", "call Canvas SandboxButtonClick", "frames 90");
		Assert.DoesNotContain(MENU, Run("screen"));
		Assert.Contains(MENU, Run("key Escape", "frames 60", "screen"));
	}

	[Fact]
	public void LeavingSandboxDuringARoundRefundsNoSandboxWeapon()
	{
		NewPlayerInGame();
		int dollars = PlayerMoney.GetDollars();
		// Menu, SANDBOX, a free mine, START; in the round Escape opens the menu and PLAY (Escape)
		// stops it and goes back to the game.
		Run("key Escape", "frames 60", "call GameSave OpenSandbox", "call Canvas SandboxButtonClick", "frames 90",
			"call PlacementGrid CreateMine", "mouse 960 110", "frames 10", "click 960 110", "frames 10",
			"call Game LoadGameScene", "frames 60", "key Escape", "frames 60", "key Escape", "frames 200");
		Assert.False(Game.GetInSandbox());
		Assert.Equal(dollars, PlayerMoney.GetDollars());
	}
}
