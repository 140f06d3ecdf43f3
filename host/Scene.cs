using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The scenes, written down as the engine would load them: the first scene with the game's
/// objects and GUI, and the three scenes the game loads by name. Objects without a game component
/// are left to the stand-in's blank placeholders.
/// </summary>
static class Scene
{
	/// <summary>
	/// The first scene. Game goes first, so its Start (which sets up GUIManager) runs before the
	/// Starts that ask GUIManager for its panels.
	/// </summary>
	public static void BuildMain()
	{
		GameObject game = Obj("Game");
		Add<Game>(game).ragdoll_prefab = Prefabs.Ragdoll;

		Add<SceneLoader>(Obj("SceneLoader"));
		Add<EventSystemScript>(Obj("EventSystem"));

		GameObject camera = Obj("Main Camera", null, 0f, 0f, -10f);
		camera.tag = "MainCamera";
		Add<MainCamera>(camera);

		BuildCanvas();
		BuildGrid();
		BuildBackground();
		BuildSound();
		UISounds();

		GameObject clear = Obj("ClearScreen");
		Add<ClearScreen>(clear);
		Add<MeshRenderer>(clear, "ClearPlane").gameObject.AddComponent<ClearPlane>();
		Add<ClearCamera>(clear, "Clear Camera");

		DecalManager decals = Add<DecalManager>(Obj("DecalManager"));
		decals.m_bloodSplash_prefab = Prefabs.BloodSplash;
		decals.m_minigunBlood_prefab = Prefabs.MinigunBlood;
		decals.m_springBlood_prefab = Prefabs.SpringBlood;
		decals.m_bloodDecal_prefab = Prefabs.BloodDecal;
		decals.m_explosionDecal_prefab = Prefabs.ExplosionDecal;
		decals.m_shockDecal_prefab = Prefabs.ShockDecal;

		Add<DamagesManager>(Obj("DamagesManager")).m_damageDone_prefab = Prefabs.DamageDone;

		FatalityManager fatalities = Add<FatalityManager>(Obj("FatalityManager"));
		fatalities.m_blackholeality_prefab = Prefabs.Blackholeality;
		fatalities.m_springality_prefab = Prefabs.Springality;
		fatalities.m_stakality_prefab = Prefabs.Stakality;
		fatalities.m_wallality_prefab = Prefabs.Wallality;

		Add<WeaponsHideManager>(Obj("WeaponsHideManager")).m_hider_prefab = Prefabs.Hider;
		Add<ZeroGEffect>(Obj("ZeroGEffect"));

		// MaskManager and Managers are kept by Game's references across scene loads; the scene
		// marks them with the game's DontDestroyOnLoad component.
		GameObject mask = Obj("MaskManager");
		Add<MaskManager>(mask);
		Add<DontDestroyOnLoad>(mask);
		Add<MeshQuad>(mask, "backForSpike");
		Add<MeshQuad>(mask, "deculForMask");

		GameObject managers = Obj("Managers");
		Add<TeleportManager>(managers);
		Add<RocketBulletManager>(managers);
		Add<CrossbowBoltManager>(managers);
		Add<DontDestroyOnLoad>(managers);

		Add<GameSave>(Obj("GameSave"));
		Add<PlayerMoney>(Obj("PlayerMoney"));
	}

	/// <summary>
	/// The building room, loaded over the first scene at the start: its art only.
	/// </summary>
	public static void BuildBuildingScene()
	{
	}

	/// <summary>
	/// The round: the script that starts it, the room's walls, and the scene's UI sound player.
	/// </summary>
	public static void BuildGameScene()
	{
		Add<StartGameScript>(Obj("StartGameScript"));
		UISounds();
		GameObject walls = Obj("walls");
		Wall(walls, "wall_floor", 0f, -4.8f, 19.2f, 0.5f);
		Wall(walls, "wall_roof", 0f, 4.3f, 19.2f, 0.5f);
		Wall(walls, "wall_left", -9.85f, -0.25f, 0.5f, 8.6f);
		Wall(walls, "wall_right", 9.85f, -0.25f, 0.5f, 8.6f);
	}

	/// <summary>
	/// Loaded when a round is cleared, to drop the round's scene objects; it has its UI sounds.
	/// </summary>
	public static void BuildEmptyScene()
	{
		UISounds();
	}

	static void Wall(GameObject parent, string name, float x, float y, float w, float h)
	{
		GameObject wall = Obj(name, parent, x, y);
		wall.tag = "walls";
		wall.layer = LayerMask.NameToLayer("walls");
		Box(wall, w, h);
	}

	/// <summary>
	/// Each scene's UI sound player, with its child "cartoonSource".
	/// </summary>
	static void UISounds()
	{
		GameObject go = Obj("UISounds");
		Clips(Add<global::UISounds>(go));
		At(go, "cartoonSource");
	}

	/// <summary>
	/// The sound manager's mixer, whose volumes the console's `sounds` prints.
	/// </summary>
	public static AudioMixer Mixer;

	static void BuildSound()
	{
		GameObject sound = Obj("SoundManager");
		SoundManager manager = Add<SoundManager>(sound);
		Clips(manager);
		Set(manager, "_masterMixer", Mixer = new AudioMixer());
		Set(manager, "_defaultSnapsot", new AudioMixerSnapshot());
		Set(manager, "_underwaterSnapsot", new AudioMixerSnapshot());
		Clips(Add<MusicController>(sound, "music"));
		FatalitySound fatality = Add<FatalitySound>(sound, "fatality");
		var clips = new AudioClip[System.Enum.GetValues(typeof(FatalitySoundType)).Length];
		for (int i = 0; i < clips.Length; i++) clips[i] = new AudioClip { name = ((FatalitySoundType)i).ToString().ToLowerInvariant() };
		Set(fatality, "_clips", clips);
		Clips(Add<WeaponSound>(sound, "weapons"));
	}

	// ---- background: the backdrop and the ragdoll's door ----

	static void BuildBackground()
	{
		GameObject background = Obj("GameBackground", null, 0f, 0f, 10f);
		Add<GameBackground>(background);
		GameObject door = At(background, "door/holder/border");
		door.transform.position = new Vector3(0f, 1.8f, 5f);
		Add<BackgroundDoor>(door);
		Add<RagdollNumber>(door, "body/GameObject (11)/number");
		// The door opens (the new ragdoll is made behind it, then the start button comes back) and
		// closes on the ragdoll's drop (then the weapons start).
		Event(door, "need_open", 0.5f, "CreateRagdoll");
		Event(door, "need_open", 1.0f, "ShowStartGameButton");
		Event(door, "need_close", 0.5f, "StartGameNow");
	}

	// ---- placement grid and its zones ----

	/// <summary>
	/// Zones in world units for the game view (orthographic size 5.4: x -9.6..9.6, y -5.4..5.4).
	/// The field is 19.2 x 8.6 about y -0.25 (MaskManager's quads): floor line y -4.55 and roof
	/// line y 4.05 are where PlacementGrid snaps to (85 and 135 pixels in from the screen edges).
	/// </summary>
	static void BuildGrid()
	{
		GameObject grid = Obj("PlacementGrid");
		Weapons.Assign(Add<PlacementGrid>(grid));
		Zone(grid, "left_wall_placement", -9.2f, -0.25f, 0.8f, 8.6f);
		Zone(grid, "right_wall_placement", 9.2f, -0.25f, 0.8f, 8.6f);
		Zone(grid, "floor_placement", 0f, -4.5f, 19.2f, 0.8f);
		Zone(grid, "roof_placement", 0f, 4.0f, 19.2f, 0.8f);
		Zone(grid, "center_placement_1", -5.6f, -0.3f, 5.6f, 6.4f);
		Zone(grid, "center_placement_2", 0f, -0.3f, 5.6f, 6.4f);
		Zone(grid, "center_placement_3", 5.6f, -0.3f, 5.6f, 6.4f);
		// No centre weapon where the ragdoll comes out of its door, nor at the field's corners.
		Zone(grid, "center_placement_red", 0f, 2.6f, 2.0f, 1.2f);
		Zone(grid, "center_placement_red_2", -8.2f, 3.2f, 0.8f, 0.8f);
		Zone(grid, "center_placement_red_3", 8.2f, 3.2f, 0.8f, 0.8f);
		Zone(grid, "center_placement_red_4", -8.2f, -3.7f, 0.8f, 0.8f);
		Zone(grid, "center_placement_red_5", 8.2f, -3.7f, 0.8f, 0.8f);
	}

	static void Zone(GameObject grid, string name, float x, float y, float w, float h)
	{
		GameObject zone = Obj(name, grid, x, y);
		zone.layer = LayerMask.NameToLayer("placement_grid");
		Box(zone, w, h, 0f, 0f, true);
	}

	// ---- the GUI ----

	static void BuildCanvas()
	{
		GameObject canvas = Obj("Canvas");
		Add<Canvas>(canvas);
		GUIManager gui = Add<GUIManager>(canvas);
		gui.m_tutorialPrefab = Prefabs.Tutorial;
		MainMenuGUI menu = Add<MainMenuGUI>(canvas);
		menu.m_cartoon = Prefabs.Cartoon;
		Set(menu, "_mainSoundSlider", Add<Slider>(canvas, "doors/doorRight/options/general_slider"));
		Set(menu, "_sfxSlider", Add<Slider>(canvas, "doors/doorRight/options/sounds_slider"));
		Set(menu, "_musicSlider", Add<Slider>(canvas, "doors/doorRight/options/music_slider"));
		// Hidden until sandbox is open (MainMenuGUI.UpdateSandboxButtonVisiblity).
		At(canvas, "doors/doorLeft/mainMenuButtons/sandbox").SetActive(false);

		BuildBuildingGUI(canvas);
		Add<IngameGUI>(canvas, "IngameGUI");
		BuildDamageGUI(canvas);
		BuildRunesGUI(canvas);
		BuildBaseGUI(canvas);
		BuildHealthGUI(canvas);
		// The upgrades screen opens over the building screen.
		Add<UpgradesGUI>(canvas, "UpgradesGUI").gameObject.SetActive(false);
		Add<SpeedGameGUI>(canvas, "SpeedGameGUI");
		Add<Combo>(canvas, "combo");
		Add<RotationDirrection>(canvas, "b_rotationDirrection");
		At(canvas, "tutorial_holder");
	}

	/// <summary>
	/// Weapon buttons by panel. A button's click is the grid's create method for its weapon
	/// (b_mine: PlacementGrid.CreateMine, b_spring: CreateSpring, ...).
	/// </summary>
	static readonly (string panel, string button, BuildingGun id)[] s_buttons =
	{
		("explosives", "b_mine", BuildingGun.MINE),
		("explosives", "b_spring", BuildingGun.SPRING),
		("explosives", "b_spring_l", BuildingGun.SPRING_L),
		("explosives", "b_spring_r", BuildingGun.SPRING_R),
		("explosives", "b_rocket", BuildingGun.ROCKET),
		("explosives", "b_barrel", BuildingGun.BARREL),
		("fireguns", "b_crossbow", BuildingGun.CROSSBOW),
		("fireguns", "b_minigun", BuildingGun.MINIGUN),
		("fireguns", "b_shotgun", BuildingGun.SHOTGUN),
		("fireguns", "b_sawgun", BuildingGun.SAW_GUN),
		("fireguns", "b_firegun", BuildingGun.FIREGUN),
		("fireguns", "b_icegun", BuildingGun.ICE_GUN),
		("fireguns", "b_mini_laser", BuildingGun.MINI_LASER),
		("meleeweapons", "b_axe", BuildingGun.AXE),
		("meleeweapons", "b_saw", BuildingGun.SAW),
		("meleeweapons", "b_stake", BuildingGun.STAKE),
		("meleeweapons", "b_spike", BuildingGun.SPIKE),
		("other", "b_teleport", BuildingGun.TELEPORT),
		("other", "b_block", BuildingGun.BLOCK),
		("other", "b_lightning", BuildingGun.LIGHTNING),
		("other", "b_water", BuildingGun.WATER),
		("other", "b_discoBall", BuildingGun.DISCO),
		("other", "b_blackhole", BuildingGun.BLACK_HOLE),
		("other", "b_zero_gravity", BuildingGun.ZERO_GRAV),
		("other", "b_monstro", BuildingGun.MONSTRO),
	};

	static void BuildBuildingGUI(GameObject canvas)
	{
		GameObject building = At(canvas, "BuildingGUI");
		Add<BuildingGUI>(building);
		foreach (var b in s_buttons)
		{
			Add<WeaponButton>(building, b.panel + "/" + b.button).m_weaponId = (int)b.id;
		}
		Add<WeaponInfo>(building, "WeaponInfo");
	}

	static void BuildDamageGUI(GameObject canvas)
	{
		GameObject damage = At(canvas, "DamageGUI");
		Add<DamageGUI>(damage);
		foreach (string part in new[] { "body", "head", "l_hand_0", "l_hand_1", "l_leg_0", "l_leg_1", "r_hand_0", "r_hand_1", "r_leg_0", "r_leg_1" })
			Add<DamageStat>(damage, part + "_stats");
	}

	static void BuildRunesGUI(GameObject canvas)
	{
		GameObject runes = At(canvas, "RunesGUI");
		Add<RunesGUI>(runes);
		RuneIcons(Add<BaseRune>(runes, "cursor_rune").gameObject);
		RuneIcons(Add<SelectedRune>(runes, "slots_holder/rune_1").gameObject);
		RuneIcons(Add<SelectedRune>(runes, "slots_holder/rune_2").gameObject);
		for (int i = 1; i <= 10; i++) Add<BaseRune>(runes, "runes_holder/rune" + i);
	}

	/// <summary>
	/// The achievement panels, the sandbox label (hidden until sandbox), the upgrades button, the
	/// two rune slots, and the total achievements bar.
	/// </summary>
	static void BuildBaseGUI(GameObject canvas)
	{
		GameObject baseGUI = At(canvas, "BaseGUI");
		for (int i = 1; i <= BaseGUI.ACHIEVEMENT_PANELS; i++)
		{
			GameObject panel = At(baseGUI, "achievement" + i);
			Add<GUIAchievement>(panel).m_id = i;
			// The completed animation ends by asking whether another achievement follows and then
			// taking it.
			Event(panel, "completed", 1.9f, "IsNextAchievementExist");
			Event(panel, "completed", 2f, "NextAchievement");
		}
		RuneIcons(Add<SelectedRune>(baseGUI, "rune_1").gameObject);
		RuneIcons(Add<SelectedRune>(baseGUI, "rune_2").gameObject);
		At(baseGUI, "sandbox_label").SetActive(false);
		Add<BaseGUI>(baseGUI);
		Add<TotalAchievementsProgress>(baseGUI, "TotalAchievementsProgress");
	}

	/// <summary>
	/// The damage bar is 1600 wide; the unlock icons sit along it, a weapon opening when the
	/// round's record damage reaches its icon.
	/// </summary>
	static void BuildHealthGUI(GameObject canvas)
	{
		GameObject health = At(canvas, "HealthGUI");
		Add<HealthGUI>(health);
		((RectTransform)At(health, "health_bar").transform).sizeDelta = new Vector2(1600f, 20f);
		Add<DamageGradient>(health, "health_gradient");
		Add<DamageRecord>(health, "record");
		Add<NewWeapons>(health, "new_weapons").m_newWeaponPrefab = Prefabs.NewWeapon;
		BuildingGun[] unlocks =
		{
			BuildingGun.SPRING, BuildingGun.CROSSBOW, BuildingGun.BLOCK, BuildingGun.SAW, BuildingGun.MINIGUN,
			BuildingGun.SPRING_L, BuildingGun.SPRING_R, BuildingGun.SHOTGUN, BuildingGun.SAW_GUN, BuildingGun.SPIKE,
			BuildingGun.GRAV_GUN, BuildingGun.TELEPORT, BuildingGun.HOOK, BuildingGun.ACID, BuildingGun.LIGHTNING,
			BuildingGun.MONSTRO, BuildingGun.FIREGUN, BuildingGun.ICE_GUN, BuildingGun.DISCO, BuildingGun.MINI_LASER,
			BuildingGun.LASER, BuildingGun.ZERO_GRAV, BuildingGun.STAKE, BuildingGun.GUN, BuildingGun.WATER,
			BuildingGun.ROCKET, BuildingGun.GRANATOMET, BuildingGun.BARREL, BuildingGun.AXE, BuildingGun.DEATH_RAY,
			BuildingGun.BLACK_HOLE,
		};
		for (int i = 0; i < unlocks.Length; i++)
		{
			// Only weapons with a button on the building screen have an icon; the rest keep their place.
			if (!System.Array.Exists(s_buttons, b => b.id == unlocks[i])) continue;
			GameObject icon = Obj("unlock_" + unlocks[i].ToString().ToLowerInvariant(), At(health, "weapons_1"), 50f * (i + 1), 0f);
			Add<WeaponUnlockIcon>(icon).m_weaponId = (int)unlocks[i];
		}
	}
}
