using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : GameTest
{
	/// <summary>
	/// Every weapon with a prefab: its button's create method, its clone, its price, whether an aim
	/// cycle starts in play, and the screen points it is put down at (two for a pair).
	/// </summary>
	static readonly (string create, string name, int cost, bool aims, int[] at)[] s_weapons =
	{
		("CreateCrossbow", "crossbow(Clone)", 150, true, new[] { 60, 200 }),
		("CreateShotgun", "shotgun(Clone)", 195, true, new[] { 60, 320 }),
		("CreateSawgun", "sawgun(Clone)", 160, true, new[] { 60, 440 }),
		("CreateRocket", "rocket(Clone)", 450, true, new[] { 60, 560 }),
		("CreateFiregun", "firegun(Clone)", 260, true, new[] { 60, 680 }),
		("CreateStake", "stake(Clone)", 280, true, new[] { 60, 800 }),
		("CreateMinigun", "minigun(Clone)", 240, true, new[] { 1860, 200 }),
		("CreateMinilaser", "minilaser(Clone)", 190, true, new[] { 1900, 320, 1900, 440 }),
		("CreateLightning", "lightning(Clone)", 230, true, new[] { 1900, 560, 1900, 680 }),
		("CreateMine", "mine(Clone)", 75, true, new[] { 300, 100 }),
		("CreateSpring", "spring(Clone)", 100, true, new[] { 500, 100 }),
		("CreateLSpring", "spring_l(Clone)", 100, true, new[] { 700, 100 }),
		("CreateRSpring", "spring_r(Clone)", 100, true, new[] { 1200, 100 }),
		("CreateTeleport", "teleport(Clone)", 150, false, new[] { 1400, 100, 1600, 100 }),
		("CreateSpicke", "spikes(Clone)", 130, true, new[] { 300, 940 }),
		("CreateDiscoBall", "disco(Clone)", 250, true, new[] { 600, 940 }),
		("CreateSaw", "saw(Clone)", 150, true, new[] { 360, 640 }),
		("CreateAxe", "axe(Clone)", 900, true, new[] { 560, 640 }),
		("CreateBarrel", "barrel(Clone)", 560, true, new[] { 760, 640 }),
		("CreateBlock", "block(Clone)", 50, false, new[] { 1160, 640 }),
		("CreateBlackhole", "blackhole(Clone)", 1350, true, new[] { 1360, 640 }),
		("CreateIcegun", "icegun(Clone)", 250, true, new[] { 1560, 640 }),
		("CreateZeroG", "zero_gravity(Clone)", 200, false, new[] { 360, 400 }),
		("CreateMonstro", "monstro(Clone)", 125, true, new[] { 560, 400 }),
		("CreateWhaterBlock", "water_pool(Clone)", 375, true, new[] { 1000, 350 }),
	};

	[Fact]
	public void EachWeaponIsBoughtPlacedSetGoingAndSold()
	{
		Building();
		foreach (var w in s_weapons)
		{
			int money = Dollars;
			Run("call PlacementGrid " + w.create);
			Assert.Equal((w.name, money - w.cost), (w.name, Dollars));
			for (int i = 0; i < w.at.Length; i += 2) Place(w.at[i], w.at[i + 1]);
			// The copy that comes into the hand after a placement is put back.
			Run("call PlacementGrid TrySellSelectedWeapon", "frames 1");
			Assert.Equal((w.name, w.at.Length / 2), (w.name, All<GridElement>(w.name).Count(e => e.GetState() == GridElement.BUILDING_IDLE)));
		}

		Run("call Game LoadGameScene", "frames 60");
		foreach (var w in s_weapons.Where(w => w.aims))
			foreach (BaseWeapon weapon in All<BaseWeapon>(w.name))
				Assert.NotEqual((w.name, BaseWeapon.S_IDLE_BUILDING_MODE), (w.name, weapon.GetState()));

		Run("call Game StopPlay", "frames 60");
		foreach (var w in s_weapons)
		{
			int money = Dollars;
			Sell(w.at[0], w.at[1]);
			Assert.Equal((w.name, money + w.cost), (w.name, Dollars));
		}
		// A pair of posts goes as one; of the teleports only the one sold goes.
		Assert.Equal(new[] { "teleport(Clone)" }, All<GridElement>().Select(e => e.name));
	}

	/// <summary>
	/// The second post comes free; the newer one is the main post, whose ray runs to its partner
	/// (on the other wall, mirrored) and shocks a part crossing it while the posts are ready, at
	/// the cost of one charge from each post. Selling a post sells the pair for one refund.
	/// </summary>
	[Fact]
	public void TeslaPostsPairShockThroughTheirRayAndAreSoldTogether()
	{
		Building();
		int money = Dollars;
		Run("call PlacementGrid CreateLightning");
		Place(20, 300);
		Place(1900, 700);
		Assert.Equal(money - 230, Dollars);
		List<Tesla> posts = All<Tesla>("lightning(Clone)");
		Assert.Equal(2, posts.Count);
		Tesla first = posts[0].transform.position.x < 0 ? posts[0] : posts[1], main = posts[0] == first ? posts[1] : posts[0];
		Assert.Same(main.gameObject, first.connectedTesla);
		Assert.Same(first.gameObject, main.connectedTesla);

		Run("call Game LoadGameScene", "frames 120");
		GameObject ray = main.transform.Find("ray").gameObject;
		Assert.True(ray.activeSelf);
		Assert.False(first.transform.Find("ray").gameObject.activeSelf);
		Vector3 end = ray.transform.TransformPoint(new Vector3(ray.GetComponent<BoxCollider2D>().size.x, 0f, 0f));
		Assert.True(Vector2.Distance(end, first.transform.Find("radius_renderer").position) < 0.01f, "ray ends at " + end);

		Assert.Equal(GameState.ATTACK, main.GetState());
		Engine.Touch(ray, GameHost.Find("ragdoll/legL/legL1"));
		Run("frames 2");
		Assert.Equal("5", Get<Text>("Canvas/HealthGUI/health_val").text);
		Assert.Equal(GameState.IDLE, main.GetState());
		Assert.Equal((9, 9), (main.m_ammo, first.m_ammo));

		Run("call Game StopPlay", "frames 120");
		money = Dollars;
		Sell(20, 300);
		Assert.Equal(money + 230, Dollars);
		Assert.Empty(All<Tesla>());
	}

	/// <summary>
	/// Two teleports for one price, then the button is off; only the first one sold refunds it, and
	/// once both are sold the pair can be bought again.
	/// </summary>
	[Fact]
	public void TeleportsComeAsAPairForOnePriceRefundedByTheFirst()
	{
		Building();
		Button button = GameHost.Find("Canvas/BuildingGUI").transform.Find("other/b_teleport").GetComponent<Button>();
		int money = Dollars;
		Run("call PlacementGrid CreateTeleport");
		Place(300, 100);
		Place(600, 100);
		Assert.Equal(money - 150, Dollars);
		Assert.Equal(2, All<Teleport>().Count);
		Assert.False(button.interactable);

		Sell(600, 100);
		Assert.Equal(money - 150, Dollars);
		Assert.True(Assert.Single(All<Teleport>()).IsFirst());
		Sell(300, 100);
		Assert.Equal(money, Dollars);
		Assert.Empty(All<Teleport>());
		Assert.True(button.interactable);
		// With both gone a new pair can be bought.
		Run("call PlacementGrid CreateTeleport", "frames 1");
		Assert.True(Assert.Single(All<Teleport>()).IsFirst());
	}

	/// <summary>
	/// In play a part entering one teleport of the pair puts the ragdoll at the other one, which
	/// does not send it back until the part has left it.
	/// </summary>
	[Fact]
	public void TeleportSendsTheRagdollToItsPartnerOncePerPass()
	{
		Building();
		Run("call PlacementGrid CreateTeleport");
		Place(1400, 100);
		Place(30, 440);
		Run("call Game LoadGameScene", "frames 60");
		Vector3 floor = All<Teleport>()[0].transform.position;
		GameObject wall = All<Teleport>()[1].gameObject;
		Transform leg = GameHost.Find("ragdoll/legL/legL1").transform, body = GameHost.Find("ragdoll/body/body0").transform;
		Vector3 apart = body.position - leg.position;
		void At(Vector3 place, Transform part) => Assert.True(Vector2.Distance(place, part.position) < 0.001f, part.name + " at " + part.position);

		Run("touch teleport(Clone) ragdoll/legL/legL1", "frames 2");
		At(wall.transform.position, leg);
		At(wall.transform.position + apart, body);
		Run("touch teleport(Clone)#2 ragdoll/legL/legL1");
		At(wall.transform.position, leg);
		Run("touch teleport(Clone)#2 ragdoll/legL/legL1 end", "touch teleport(Clone)#2 ragdoll/legL/legL1");
		At(floor, leg);
	}

	/// <summary>
	/// A crossbow dropped on the block's right face snaps to it as the block's child, and is the
	/// block's child again when the player comes back; it moves with the block and is sold with it.
	/// </summary>
	[Fact]
	public void BlockCarriesTheWeaponOnItsFace()
	{
		Building();
		Run("call PlacementGrid CreateBlock");
		Place(1160, 640);
		Transform block = GameHost.Find("block(Clone)").transform;
		Vector3 face = BlockFace("block_right");
		Run("call PlacementGrid CreateCrossbow");
		Place((int)face.x, (int)face.y);
		Run("call PlacementGrid TrySellSelectedWeapon", "frames 1");
		Crossbow crossbow = Assert.Single(All<Crossbow>());
		Assert.Same(block, crossbow.transform.parent);
		Assert.Equal(GridElement.PLACEMENT_BLOCK_RIGHT, crossbow.GetComponent<GridElement>().GetMyPlacement());
		Vector3 offset = crossbow.transform.position - block.position;

		// A round saves the room; the player comes back.
		Run("call Game LoadGameScene", "frames 60", "call Game StopPlay", "frames 60");
		Restart();
		Run("frames 30", "click 960 540", "key Escape", "frames 120");
		block = GameHost.Find("block(Clone)").transform;
		crossbow = Assert.Single(All<Crossbow>());
		Assert.Same(block, crossbow.transform.parent);

		Run("click 1160 640", "frames 3");
		Place(1160, 340);
		Assert.Equal(-1.5f, block.position.y, 3);
		Assert.Equal(offset, crossbow.transform.position - block.position);

		int money = Dollars;
		Sell(1160, 340);
		Assert.Equal(money + 50 + 150, Dollars);
		Assert.Empty(All<GridElement>());
	}

	/// <summary>
	/// Selling the block sells every weapon on it, also when a Tesla post on it takes its partner
	/// on the wall along; after that a weapon dragged onto a placed one is still kept off it.
	/// </summary>
	[Fact]
	public void SellingTheBlockSellsAllOnItAndPlacementGoesOnAsBefore()
	{
		Building();
		Run("call PlacementGrid CreateMine");
		Place(300, 100);
		Run("call PlacementGrid TrySellSelectedWeapon", "call PlacementGrid CreateBlock");
		Place(1160, 640);
		Vector3 right = BlockFace("block_right"), left = BlockFace("block_left");
		Run("call PlacementGrid CreateLightning");
		Place(20, 300);
		Place((int)right.x, (int)right.y);
		Run("call PlacementGrid CreateCrossbow");
		Place((int)left.x, (int)left.y);
		Run("call PlacementGrid TrySellSelectedWeapon", "frames 1");
		int money = Dollars;
		Sell(1160, 640);
		Assert.Equal(money + 50 + 230 + 150, Dollars);

		Run("call PlacementGrid CreateMine");
		Place(300, 100);
		Assert.Single(All<GridElement>("mine(Clone)"), e => e.GetState() == GridElement.BUILDING_IDLE);
	}

	/// <summary>
	/// Weapons the grid rebuilds or destroys leave its zones: a rebuilt mine is cleared with the
	/// floor, and a new block offers the face that a destroyed crossbow held.
	/// </summary>
	[Fact]
	public void WeaponsTheGridRebuildsOrDestroysLeaveItsZones()
	{
		Building();
		Run("call PlacementGrid CreateMine");
		Place(300, 100);
		Run("call PlacementGrid TrySellSelectedWeapon", "call PlacementGrid DestroyOldCreateNewWeapons", "frames 1");
		Run("call PlacementGrid ClearFloor", "frames 120");
		Assert.Empty(All<GridElement>());

		Run("call PlacementGrid CreateBlock");
		Place(1160, 640);
		Vector3 face = BlockFace("block_right");
		Run("call PlacementGrid CreateCrossbow");
		Place((int)face.x, (int)face.y);
		Run("call PlacementGrid TrySellSelectedWeapon", "call PlacementGrid DestroyOldWeapons", "frames 1");
		Run("call PlacementGrid CreateBlock");
		Place(1160, 640);
		Run("call PlacementGrid CreateCrossbow", "frames 1");
		Assert.True(GameHost.Find("block(Clone)").transform.Find("block_right").gameObject.activeSelf);
	}

	/// <summary>
	/// A bolt that hits a live part sticks in it and deals the crossbow's damage; the bolt manager
	/// takes it as a hit and removes it a second later.
	/// </summary>
	[Fact]
	public void CrossbowBoltHittingAPartDealsDamageAndIsClearedByItsManager()
	{
		Building();
		Run("call PlacementGrid CreateCrossbow");
		Place(60, 640);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene");
		for (int i = 0; i < 300 && GameHost.Find("bolt") == null; i++) Run("frames 1");
		GameObject bolt = GameHost.Find("bolt");
		Assert.NotNull(bolt);
		Text damage = Get<Text>("Canvas/HealthGUI/health_val");
		string before = damage.text;

		GameObject part = GameHost.Find("ragdoll/legL/legL1");
		Engine.Touch(bolt, part);
		Run("frames 2");
		Assert.Same(part.transform, bolt.transform.parent);
		Assert.Equal(int.Parse(before) + 150, int.Parse(damage.text));
		Run("frames 70");
		Assert.True(bolt == null);
	}

	/// <summary>
	/// An ice bullet hitting a live part deals the gun's damage and freezes the ragdoll; the shot
	/// costs the gun one charge, though both the launch and the hit count one.
	/// </summary>
	[Fact]
	public void IceBulletHittingAPartDealsDamageAndFreezesTheRagdoll()
	{
		Building();
		Run("call PlacementGrid CreateIcegun");
		Place(1160, 400);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene");
		for (int i = 0; i < 300 && GameHost.Find("ice_bullet(Clone)") == null; i++) Run("frames 1");
		RagdollPart part = Get<RagdollPart>("ragdoll/legL/legL1");

		Engine.Touch(GameHost.Find("ice_bullet(Clone)"), part.gameObject);
		Run("frames 2");
		Assert.Equal("5", Get<Text>("Canvas/HealthGUI/health_val").text);
		Assert.True(part.GetRagdoll().IsFrozen());
		Assert.Equal(5 - 1, Get<icegun>("icegun(Clone)").m_ammo);
	}

	/// <summary>
	/// The rotation button reverses a spinning weapon under the mouse: in play its piece turns the
	/// other way.
	/// </summary>
	[Fact]
	public void RotationButtonReversesTheSpin()
	{
		Building();
		var spinners = new[] { ("CreateSaw", "saw(Clone)/saw", 360), ("CreateAxe", "axe(Clone)/axes", 760), ("CreateBarrel", "barrel(Clone)/barrels", 1160) };
		foreach (var (create, _, x) in spinners)
		{
			Run("call PlacementGrid " + create);
			Place(x, 400);
			Run("call PlacementGrid TrySellSelectedWeapon", $"mouse {x + 5} 400", "frames 2", "call PlacementGrid ChangeCurrentObjectRotation");
		}
		Run("call Game LoadGameScene", "frames 120");
		foreach (var (_, piece, _) in spinners)
		{
			Transform t = GameHost.Find(piece).transform;
			float z = t.localEulerAngles.z;
			Run("frames 3");
			Assert.True((t.localEulerAngles.z - z + 360f) % 360f > 180f, piece + " turns forwards");
		}
	}

	/// <summary>
	/// A live part entering the zero-gravity field switches the ragdoll's gravity off for the
	/// field's time; with its one charge spent it does not switch again.
	/// </summary>
	[Fact]
	public void ZeroGravityFieldSwitchesGravityOffOnceForItsTime()
	{
		Building();
		Run("call PlacementGrid CreateZeroG");
		Place(360, 400);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 120");
		GameObject sensor = GameHost.Find("zero_gravity(Clone)/sensor");
		Rigidbody2D body = Get<Rigidbody2D>("ragdoll/body/body1");

		Engine.Touch(sensor, body.gameObject);
		Run("frames 2");
		Assert.Equal(0f, body.gravityScale);
		Run("frames 310");
		Assert.Equal(1f, body.gravityScale);
		Engine.Touch(sensor, body.gameObject);
		Run("frames 2");
		Assert.Equal(1f, body.gravityScale);
	}

	/// <summary>
	/// The stake's clip brings it back in after a strike: it strikes again, until its three charges
	/// are spent.
	/// </summary>
	[Fact]
	public void StakeStrikesAgainOnceBackInUntilItsAmmoIsSpent()
	{
		Building();
		Run("call PlacementGrid CreateStake");
		Place(40, 600);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 60");
		for (int i = 0; i < 3; i++)
			Run("touch stake(Clone)/sensor ragdoll/body/body0", "touch \"stake(Clone)/stake 1/animation/stake\" ragdoll/body/body0",
				"frames 40", "touch stake(Clone)/sensorDeleteJoints ragdoll/body/body0", "frames 200");
		Assert.Equal(0, Get<Stake>("stake(Clone)").m_ammo);
	}

	/// <summary>
	/// A crossbow on the right wall is mirrored; it turns to the ragdoll and fires.
	/// </summary>
	[Fact]
	public void MirroredCrossbowTurnsToTheRagdollAndFires()
	{
		Building();
		Run("call PlacementGrid CreateCrossbow");
		Place(1880, 640);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 300");
		Assert.Equal(-1f, Get<Crossbow>("crossbow(Clone)").transform.localScale.x);
		Assert.NotNull(GameHost.Find("bolt"));
	}

	/// <summary>
	/// The barrel's hit is an explosion: every part within its radius is hurt, and it is heard.
	/// </summary>
	[Fact]
	public void BarrelHitIsAnExplosion()
	{
		Building();
		Run("call PlacementGrid CreateBarrel");
		Place(960, 640);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 100");
		Assert.Equal(12, All<RagdollPart>().Count(p => p.GetDamage() > 0));
		Assert.Contains(Get<AudioSource>("ragdoll").played, c => c.name == "barrel_rocket_explode");
	}

	/// <summary>
	/// A monster under the ragdoll bites the nearest part, a shin, which is within its reach while
	/// the head is not.
	/// </summary>
	[Fact]
	public void MonsterBitesTheNearestPart()
	{
		Building();
		Run("call PlacementGrid CreateMonstro");
		Place(960, 460);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 260");
		Assert.True(Get<RagdollPart>("ragdoll/legL/legL1").GetDamage() > 0);
		Assert.Equal(0f, Get<RagdollPart>("ragdoll/head").GetDamage());
	}

	/// <summary>
	/// A mine going off right where a monster's body is gives that body a finite kick.
	/// </summary>
	[Fact]
	public void MineGoingOffAtAMonsterKicksItFinitely()
	{
		Building();
		Run("call PlacementGrid CreateMonstro");
		Place(560, 400);
		Run("call PlacementGrid TrySellSelectedWeapon", "call PlacementGrid CreateMine");
		Place(960, 110);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 60");
		Rigidbody2D monster = Get<Rigidbody2D>("monstro(Clone)/Bugs");
		// Physics is not simulated: the monster is put where it has wandered, on the mine.
		monster.position = GameHost.Find("mine(Clone)").transform.Find("radius_renderer").position;
		Run("touch mine(Clone) ragdoll/legL/legL1", "frames 2");
		Assert.False(float.IsNaN(monster.velocity.x) || float.IsNaN(monster.velocity.y), "velocity " + monster.velocity);
	}

	/// <summary>
	/// A mine at its top level, on a block's face, is the block's child: it goes off on contact; after
	/// the round it is still on the block.
	/// </summary>
	[Fact]
	public void MineOnABlockFaceGoesOffAndStaysOnTheBlock()
	{
		Building();
		PlayerMoney.IncEuros(2);
		Run("call Canvas ShowUpgradesGUI", "call Canvas/UpgradesGUI UpgradeWeapon 0", "call Canvas/UpgradesGUI UpgradeWeapon 0", "call Canvas HideUpgradesGUI");
		Run("call PlacementGrid CreateBlock");
		Place(1160, 640);
		Transform block = GameHost.Find("block(Clone)").transform;
		Vector3 face = BlockFace("block_top");
		Run("call PlacementGrid CreateMine");
		Place((int)face.x, (int)face.y);
		Run("call PlacementGrid TrySellSelectedWeapon", "call Game LoadGameScene", "frames 60");
		Run("touch mine(Clone) ragdoll/legL/legL1", "frames 2");
		Assert.True(Get<RagdollPart>("ragdoll/legL/legL1").GetDamage() > 0);
		Run("call Game StopPlay", "frames 60");
		Assert.Same(block, Get<Mine>("mine(Clone)").transform.parent);
	}

	// ---- helpers ----

	/// <summary>
	/// The screen point at the centre of a face of the placed block (block_right, block_top, ...).
	/// </summary>
	static Vector3 BlockFace(string side)
	{
		return Camera.main.WorldToScreenPoint(GameHost.Find("block(Clone)").transform.Find(side).GetComponent<BoxCollider2D>().bounds.center);
	}

	/// <summary>
	/// A new player in the building room, the tutorial's first message closed, with money to spend.
	/// </summary>
	void Building()
	{
		NewPlayerInGame();
		CloseFirstTutorialMessage();
		Run("call PlayerMoney IncDollars 100000");
	}

	/// <summary>
	/// Moves the weapon in hand to a screen point and clicks it down there.
	/// </summary>
	void Place(int x, int y)
	{
		Run($"mouse {x} {y}", "frames 1", $"click {x} {y}");
	}

	/// <summary>
	/// Brings the pointer onto a placed weapon and right-clicks it: the weapon is sold.
	/// </summary>
	void Sell(int x, int y)
	{
		Run("mouse 960 1070", "frames 1", $"click {x} {y} right", "frames 1");
	}

	static int Dollars => PlayerMoney.GetDollars();

	static List<T> All<T>(string name = null) where T : Component
	{
		return Engine.Roots.SelectMany(r => r.transform.GetComponentsInChildren<T>()).Where(c => name == null || c.name == name).ToList();
	}
}
