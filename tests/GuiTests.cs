/*
 * Drives the game through GameTest's Run command strings (calls, keys, frames, clicks) and checks
 * the scene with GameHost.Find and Get. Each test starts with NewPlayerInGame. The helpers at the
 * end wrap the repeated sequences: counting achievement panels, building upgrade-screen commands
 * and lookups, placing a mine or minigun, choosing a rune in the runes screen and putting it on a
 * weapon. Several tests call Restart and then check that saved state returns: tutorial panels,
 * euros, upgrade levels and opened weapons. AmmoInARound starts a round to read the minigun's
 * m_maxAmmo and stops it again before returning.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The always-shown GUI (achievement panels, sandbox label, rune slots), the upgrades screen and
/// the runes screen, driven as their buttons do.
/// </summary>
public class GuiTests : GameTest
{
	/// <summary>
	/// The leading escaped quote opens a quoted path argument. The tutorial test closes it after
	/// b_ok, so the whole path stays one argument.
	/// </summary>
	const string TUTORIAL = "\"Canvas/tutorial_holder/tutorial(Clone)/";
	/// <summary>
	/// Plain white. A rune slot whose rune sits on a weapon is tinted another colour, and it is
	/// white again once the rune comes off.
	/// </summary>
	static readonly Color UNLIT = new Color(1f, 1f, 1f, 1f);

	[Fact]
	public void AchievementPanelsOpenWithTheTutorialAndHideInSandbox()
	{
		NewPlayerInGame();
		// A new player sees one panel, and placing the first mine brings a second.
		Assert.Equal(1, Panels());
		CloseFirstTutorialMessage();
		PlaceMine();
		Assert.Equal(2, Panels());
		// START, STOP, the stats opened and closed, then the tutorial's last button.
		Run("call Game LoadGameScene", "frames 60", "call Game StopPlay", "frames 120",
			"call Canvas ShowDamageGUI", "call Canvas HideDamageGUI", "call " + TUTORIAL + "6/b_ok\" OnClickEv");
		Assert.Equal(4, Panels());

		// In sandbox every panel is hidden and the sandbox label is shown. Two Escapes lead back
		// out, and the panels return while the label goes.
		Run("key Escape", "frames 60", "call Canvas SandboxButtonClick", "frames 60");
		Assert.Equal(0, Panels());
		Assert.NotNull(GameHost.Find("Canvas/BaseGUI/sandbox_label"));
		Run("key Escape", "frames 60", "key Escape", "frames 60");
		Assert.Equal(4, Panels());
		Assert.Null(GameHost.Find("Canvas/BaseGUI/sandbox_label"));

		// A returning player gets the panels of the saved tutorial progress.
		Restart();
		Run("frames 30");
		Assert.Equal(4, Panels());
	}

	[Fact]
	public void EurosBuyLevelsForThePlacedWeaponAndTheSaveKeepsThem()
	{
		NewPlayerInGame();
		PlaceMine();
		// Euros are achievement rewards (GUIAchievement pays them with IncEuros).
		PlayerMoney.IncEuros(2);
		// Each upgrade costs one euro, so two euros take the mine from level 1 to 3 ("3/3"). The
		// already placed mine gets the new level too.
		Run("call Canvas ShowUpgradesGUI", Upgrade(0), Upgrade(0));
		Assert.Equal(0, PlayerMoney.GetEuros());
		Assert.Equal("3/3", Level(0));
		Assert.Equal(3, Get<Mine>("mine(Clone)").GetLevel());

		Run("call Canvas HideUpgradesGUI");
		Restart();
		Run("frames 30", "call Canvas ShowUpgradesGUI");
		Assert.Equal("3/3", Level(0));
		Assert.Equal(0, PlayerMoney.GetEuros());
	}

	[Fact]
	public void AnUpgradeIsRefusedAtTheTopLevelForAWeaponNotOpenedAndWithoutEuros()
	{
		NewPlayerInGame();
		PlayerMoney.IncEuros(3);
		// With 3 euros, the third mine upgrade is refused at the top level. Weapon 5 is refused
		// because it is not yet opened, so 1 euro is left.
		Run("call Canvas ShowUpgradesGUI", Upgrade(0), Upgrade(0), Upgrade(0), Upgrade(5));
		Assert.Equal("3/3", Level(0));
		Assert.Equal("1/2", Level(5));
		Assert.Equal(1, PlayerMoney.GetEuros());
		Assert.False(Button(0).interactable);
		Assert.False(Button(5).interactable);

		// A damage record opens the minigun (BuildingGUI.OpenWeapon), which unlocks its upgrade.
		Run("call Canvas/BuildingGUI OpenWeapon 5");
		Assert.True(Button(5).interactable);
		// The last euro takes weapon 5 to 2/2, so weapon 1's upgrade is refused and it stays at
		// 1/3.
		Run(Upgrade(5), "call Canvas/BuildingGUI OpenWeapon 1", Upgrade(1));
		Assert.Equal("2/2", Level(5));
		Assert.Equal("1/3", Level(1));
		Assert.Equal(0, PlayerMoney.GetEuros());
	}

	[Fact]
	public void TheSideSpringsTakeTheSpringLevel()
	{
		NewPlayerInGame();
		// One side spring's dollars and one euro.
		PlayerMoney.LoadMoney(100, 1);
		Place("CreateLSpring", 700, 100);
		// Upgrading weapon 1 raises the placed left spring, not only the main spring, to level 2.
		Run("call Canvas/BuildingGUI OpenWeapon 1", "call Canvas ShowUpgradesGUI", Upgrade(1));
		Assert.Equal(2, Get<Spring>("spring_l(Clone)").GetLevel());
	}

	[Fact]
	public void TheAmmoRuneOfASlotGoesOnAGunAndComesOffWhenTheSlotTakesAnother()
	{
		NewPlayerInGame();
		PlaceMinigun(240);
		ChooseRune(1, 1);
		Assert.NotNull(GameHost.Find("Canvas/BaseGUI/rune_1/rune1"));
		PutRune(1, 1860, 540);
		Assert.NotNull(GameHost.Find("minigun(Clone)/rune_icon/rune1"));
		Assert.NotEqual(UNLIT, Get<Image>("Canvas/BaseGUI/rune_1").color);
		// Rune 1 triples the minigun's ammo per round: 3 × 30 = 90.
		Assert.Equal(3 * 30, AmmoInARound());

		ChooseRune(1, 2);
		Assert.Null(GameHost.Find("minigun(Clone)/rune_icon/rune1"));
		Assert.Equal(UNLIT, Get<Image>("Canvas/BaseGUI/rune_1").color);
		Assert.Equal(30, AmmoInARound());
	}

	[Fact]
	public void TheAmmoRuneGoesOnlyOnFireGunsAndARuneOnOneWeaponOnly()
	{
		NewPlayerInGame();
		// Enough for the minigun (240) and the mine (75), and nothing more.
		PlaceMinigun(240 + 75);
		PlaceMine();
		ChooseRune(1, 1);
		ChooseRune(2, 2);
		PutRune(1, 960, 110);
		Assert.Null(GameHost.Find("mine(Clone)/rune_icon/rune1"));

		// Rune 2 is accepted on the mine but adds no MaxAmmoRune there. Putting it on the minigun
		// then takes it off the mine.
		PutRune(2, 960, 110);
		Assert.NotNull(GameHost.Find("mine(Clone)/rune_icon/rune2"));
		Assert.Null(Get<MaxAmmoRune>("mine(Clone)/rune_icon"));
		PutRune(2, 1860, 540);
		Assert.NotNull(GameHost.Find("minigun(Clone)/rune_icon/rune2"));
		Assert.Null(GameHost.Find("mine(Clone)/rune_icon/rune2"));
	}

	[Fact]
	public void AZonesClearRemovesOnlyItsWeaponsAndGivesTheirPricesBack()
	{
		NewPlayerInGame();
		PlayerMoney.IncDollars(1000);
		PlaceMine();
		Place("CreateSpicke", 340, 930);
		Run("call PlacementGrid TrySellSelectedWeapon", "frames 1");
		int dollars = PlayerMoney.GetDollars();
		// Clearing the floor removes the mine and refunds its 75 dollars. The spikes, placed
		// elsewhere, stay. A second clear finds nothing and adds nothing.
		Run("call Canvas/BuildingGUI ShowClearZones", "call PlacementGrid ClearFloor", "frames 120");
		Assert.Null(GameHost.Find("mine(Clone)"));
		Assert.NotNull(GameHost.Find("spikes(Clone)"));
		Assert.Equal(dollars + 75, PlayerMoney.GetDollars());
		Run("call PlacementGrid ClearFloor", "frames 120");
		Assert.Equal(dollars + 75, PlayerMoney.GetDollars());
	}

	[Fact]
	public void ARecordPastAnIconOpensItsWeaponWithAPopupAndTheSaveKeepsItOpen()
	{
		EffectsTests.RoundWith();
		EffectsTests.DownToTorso(0.5f);
		Run("frames 120", "call Game StopPlay", "frames 120");
		string screen = Run("screen");
		Assert.Contains("new_weapon(Clone)/bg/name: Spring", screen);
		Assert.DoesNotContain("Gravity gun", screen);
		Assert.True(Get<Button>("Canvas/BuildingGUI/explosives/b_spring").interactable);

		Restart();
		Run("frames 30");
		Assert.True(Get<Button>("Canvas/BuildingGUI/explosives/b_spring").interactable);
		Assert.DoesNotContain("new_weapon(Clone)", Run("screen"));
	}

	[Fact]
	public void TheDamageStatsShowThePartsHealthAndTheRoundsDamageAndRecord()
	{
		EffectsTests.RoundWith("CreateSpicke 340 930");
		Run("touch spikes(Clone)/sensor ragdoll/legL/legL1", "frames 100", "call Game StopPlay", "frames 120");
		// The left leg shows its value as current over maximum health, next to the round's damage
		// and the record.
		string stats = Run("call Canvas ShowDamageGUI", "frames 1", "screen");
		Assert.Contains("DamageGUI/l_leg_1_stats/value: 1130/1300", stats);
		Assert.Contains("DamageGUI/damage_val: 200", stats);
		Assert.Contains("DamageGUI/record_val: 200", stats);
	}

	/// <summary>
	/// Counts the achievement panels that exist under BaseGUI, from achievement1 up to
	/// BaseGUI.ACHIEVEMENT_PANELS.
	/// </summary>
	static int Panels()
	{
		int count = 0;
		for (int i = 1; i <= BaseGUI.ACHIEVEMENT_PANELS; i++)
			if (GameHost.Find("Canvas/BaseGUI/achievement" + i) != null) count++;
		return count;
	}

	static string Upgrade(int id) => "call Canvas/UpgradesGUI UpgradeWeapon " + id;

	/// <summary>
	/// Text such as "1/3": the weapon's current level over its top level.
	/// </summary>
	static string Level(int id) => Get<Text>("Canvas/UpgradesGUI/upgrade_" + id + "/level").text;

	static Button Button(int id) => Get<Button>("Canvas/UpgradesGUI/upgrade_" + id);

	void PlaceMine()
	{
		Place("CreateMine", 960, 110);
	}

	/// <summary>
	/// On the right wall; the dollars leave no money for a second one in hand.
	/// </summary>
	void PlaceMinigun(int dollars)
	{
		// Replaces both balances, so the player has exactly these dollars and no euros.
		PlayerMoney.LoadMoney(dollars, 0);
		Place("CreateMinigun", 1860, 540);
	}

	void ChooseRune(int slot, int rune)
	{
		// Opens the runes screen, selects the slot and then the rune, and closes the screen. The
		// extra frame lets the change reach the slot icon.
		Run("call Canvas ShowRunesGUI", "call Canvas/RunesGUI SelectRuneSlot" + slot, "call Canvas/RunesGUI SelectRune" + rune,
			"call Canvas HideRunesGUI", "frames 1");
	}

	/// <summary>
	/// A click on the slot's rune, then on a weapon, then past the grid's click debounce.
	/// </summary>
	void PutRune(int slot, int x, int y)
	{
		Run("call Canvas/BaseGUI PlaceRune" + slot, "click " + x + " " + y, "frames 3");
	}

	int AmmoInARound()
	{
		Run("call Game LoadGameScene", "frames 60");
		int ammo = Get<MiniganFake>("minigun(Clone)").m_maxAmmo;
		Run("call Game StopPlay", "frames 120");
		return ammo;
	}
}
