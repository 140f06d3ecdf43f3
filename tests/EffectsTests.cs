using Steamworks;
using UnityEngine;
using Xunit;

public class EffectsTests : GameTest
{
	/// <summary>
	/// A new player with money places each weapon with its button and a click at a screen point
	/// ("CreateSpring 960 110"), then starts the round.
	/// </summary>
	internal static void RoundWith(params string[] weapons)
	{
		GameHost.Frames(400);
		GameHost.Command("call PlayerMoney IncDollars 5000");
		foreach (string weapon in weapons)
		{
			string[] w = weapon.Split(' ');
			Place(w[0], int.Parse(w[1]), int.Parse(w[2]));
		}
		GameHost.Run(new[] { "call Game LoadGameScene", "frames 60" });
	}

	/// <summary>
	/// The hits that tear off the head and limbs (the body then counts as killed), as weapons deal
	/// them, and a last one that leaves each torso part with `left` health.
	/// </summary>
	internal static void DownToTorso(float left)
	{
		Ragdoll ragdoll = GameHost.Find("ragdoll").GetComponent<Ragdoll>();
		foreach (RAGDOLL_PARTS part in new[] { RAGDOLL_PARTS.HEAD, RAGDOLL_PARTS.HAND_L1, RAGDOLL_PARTS.HAND_R1, RAGDOLL_PARTS.LEG_L1,
			RAGDOLL_PARTS.LEG_R1, RAGDOLL_PARTS.HAND_L0, RAGDOLL_PARTS.HAND_R0, RAGDOLL_PARTS.LEG_L0, RAGDOLL_PARTS.LEG_R0 })
			ragdoll.DealDamage((int)part, 2000f, PlacementGrid.MINE, Vector2.zero);
		float health = GameHost.Find("ragdoll/body/body0").GetComponent<RagdollPart>().GetCurrHealth();
		ragdoll.DealDamage((int)RAGDOLL_PARTS.BODY0, 3 * (health - left), PlacementGrid.MINE, Vector2.zero);
		Assert.True(ragdoll.IsKilled());
	}

	static int Children(string path, string name)
	{
		int count = 0;
		foreach (Transform child in GameHost.Find(path).transform)
			if (child.name == name) count++;
		return count;
	}

	static bool WeaponsInView()
	{
		return (Get<Camera>("Main Camera").cullingMask & LayerMask.GetMask("weapon")) != 0;
	}

	[Fact]
	public void HitsLeaveBloodAndTheMaskUntilTheRoundIsCleared()
	{
		// Spikes on the roof need the blood mask.
		RoundWith("CreateSpicke 340 930");
		Run("touch spikes(Clone)/sensor ragdoll/legL/legL1", "frames 1");
		Assert.Equal(1, Children("DecalManager", "blood_decal(Clone)"));
		// The decal asked for a new mask: the mask quads, the size of the field, came on.
		Assert.Equal(new Vector3(9.6f, 4.3f, 0f), Get<MeshFilter>("MaskManager/deculForMask").mesh.vertices[2]);
		Assert.NotNull(GameHost.Find("MaskManager/backForSpike"));

		Run("call Game StopPlay", "frames 120");
		Assert.Equal(0, GameHost.Find("DecalManager").transform.childCount);
		Assert.Null(GameHost.Find("MaskManager/deculForMask"));
	}

	[Fact]
	public void PastAHundredBloodDecalsTheOldestFadesAway()
	{
		RoundWith("CreateSpicke 340 930");
		for (int i = 0; i < 101; i++) Run("touch spikes(Clone)/sensor ragdoll/legL/legL1");
		Run("frames 1");
		Assert.Equal(101, Children("DecalManager", "blood_decal(Clone)"));
		Run("frames 70");
		Assert.Equal(100, Children("DecalManager", "blood_decal(Clone)"));
	}

	[Fact]
	public void ASpringBreakingTheBodyStartsSpringalityUntilTheRoundIsCleared()
	{
		RoundWith("CreateSpring 960 110");
		DownToTorso(10f);
		Run("touch spring(Clone)/phBody ragdoll/body/body0", "frames 1");
		Assert.Equal(Game.FATALITY_MODE, Game.state);
		Assert.NotNull(GameHost.Find("springality(Clone)"));
		Assert.Contains("Springality", SteamUserStats.Achievements);
		Assert.False(WeaponsInView());

		Run("call Game StopPlay", "frames 120");
		Assert.Null(GameHost.Find("springality(Clone)"));
		Assert.Equal(Game.BUILD_MODE, Game.state);
		Assert.True(WeaponsInView());
	}

	[Fact]
	public void ASceneWallBreakingTheBodyStartsWallalityAtThatWall()
	{
		RoundWith();
		DownToTorso(0.1f);
		// Physics is not simulated: the body flies into the left wall.
		Get<Rigidbody2D>("ragdoll/body/body0").velocity = new Vector2(-5f, 0f);
		Run("touch walls/wall_left ragdoll/body/body0", "frames 2");
		Assert.Equal(Game.FATALITY_MODE, Game.state);
		Assert.NotNull(GameHost.Find("wallality(Clone)/wall_left"));
		Assert.Null(GameHost.Find("wallality(Clone)/wall_right"));
		Assert.Contains("Wallality", SteamUserStats.Achievements);
	}

	[Fact]
	public void AWeaponWithoutAFatalityLeavesTheRoundInPlay()
	{
		RoundWith("CreateMine 960 110");
		DownToTorso(10f);
		Run("touch mine(Clone) ragdoll/body/body0", "frames 1");
		Assert.True(Get<RagdollPart>("ragdoll/body/body0").isDead);
		Assert.Equal(Game.PLAY_MODE, Game.state);
	}

	[Fact]
	public void AnEmptyWeaponLeavesThroughTheDoorsOfItsHider()
	{
		RoundWith("CreateCrossbow 40 540");
		GameObject crossbow = GameHost.Find("crossbow(Clone)");
		// Five bolts a second apart; then the doors open and the crossbow slides out through them.
		Run("frames 550");
		Assert.Equal(1, Children("WeaponsHideManager", "hider(Clone)"));
		Assert.False(crossbow.activeSelf);
		Assert.Contains("hideWeapon", crossbow.GetComponent<AudioSource>().played.ConvertAll(c => c.name));

		Run("call Game StopPlay", "frames 120");
		Assert.Equal(0, GameHost.Find("WeaponsHideManager").transform.childCount);
		Assert.True(crossbow.activeSelf);
	}

	/// <summary>
	/// A fish on a part carried past a corner of its pool, beyond an x and a y edge at once,
	/// comes off the ragdoll once.
	/// </summary>
	[Fact]
	public void AFishCarriedPastACornerOfItsPoolComesOffTheRagdollOnce()
	{
		RoundWith("CreateWhaterBlock 1000 350");
		WaterPool pool = Get<WaterPool>("water_pool(Clone)");
		Run("touch water_pool(Clone)/fish(Clone) ragdoll/legL/legL1");
		Assert.Equal(1, pool.fishOnRagdoll);
		GameHost.Find("ragdoll/legL/legL1").transform.position = pool.transform.position + new Vector3(-10f, 10f, 0f);
		Run("frames 1");
		Assert.Equal(0, pool.fishOnRagdoll);
	}

	[Fact]
	public void ZeroGravityFloatsParticlesWhileItLasts()
	{
		RoundWith("CreateZeroG 400 510");
		Run("touch zero_gravity(Clone)/sensor ragdoll/head", "frames 1");
		ParticleSystem particles = Get<ParticleSystem>("ZeroGEffect/particles");
		Assert.True(particles.isPlaying);
		// After its 5 s the field ends: the particles stop coming but those out drift on.
		Run("frames 310");
		Assert.False(particles.isPlaying);
		Assert.NotNull(GameHost.Find("ZeroGEffect/particles"));

		Run("call Game StopPlay", "frames 120");
		Assert.Null(GameHost.Find("ZeroGEffect/particles"));
	}
}
