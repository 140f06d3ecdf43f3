using UnityEngine;
using static Make;

/// <summary>
/// The weapon prefabs PlacementGrid makes, one method per weapon type whose class exists: the
/// weapon class with plain placeholder numbers, the children its code finds with a game component,
/// a collider or a tag, and the animation events it waits for. The game has no class for the gun,
/// gravity gun, hook, thumbtack, fist, death ray, laser, grenade launcher and acid: they get no
/// prefab, and the scene no button for them.
/// </summary>
static class Weapons
{
	static GameObject s_mine, s_spring, s_springL, s_springR, s_crossbow, s_minigun, s_shotgun, s_sawgun, s_rocket;
	static GameObject s_stake, s_spikes, s_water, s_minilaser, s_saw, s_axe, s_barrel, s_block, s_disco;
	static GameObject s_firegun, s_blackhole, s_icegun, s_zeroG, s_monstro, s_tesla, s_teleport;

	public static void Make()
	{
		s_mine = Mine();
		s_spring = Spring("spring", global::Spring.SpringType.UP);
		s_springL = Spring("spring_l", global::Spring.SpringType.LEFT);
		s_springR = Spring("spring_r", global::Spring.SpringType.RIGHT);
		s_crossbow = Crossbow();
		s_minigun = Minigun();
		s_shotgun = Shotgun();
		s_sawgun = Sawgun();
		s_rocket = Rocket();
		s_stake = Stake();
		s_spikes = Spikes();
		s_water = WaterPool();
		s_minilaser = MiniLaser();
		s_saw = Spinner<Saw>("saw", 20, 2f, 0.5f, 5f, 2f, 5f);
		At(s_saw, "saw").tag = "saw";
		s_axe = Spinner<AxeHolder>("axe", 10, 2f, 1f, 10f, 5f, 3f);
		s_barrel = Spinner<BarrelHolder>("barrel", 10, 2f, 1f, 8f, 5f, 3f);
		s_block = Block();
		s_disco = Weapon<Disco>("disco", 10, 10, 10, 6f, 5f, 1f, 3f, 0f).gameObject;
		s_firegun = Weapon<Firegun>("firegun", 30, 15, 10, 10f, 8f, 0.5f, 2f, 1f).gameObject;
		s_blackhole = Weapon<Blackhole>("blackhole", 20, 20, 20, 5f, 4f, 0.3f, 2f, -3f).gameObject;
		s_icegun = Icegun();
		s_zeroG = ZeroGravity();
		s_monstro = Weapon<Monstro>("monstro", 20, 20, 10, 4f, 2f, 1f, 4f, 2f).gameObject;
		s_tesla = Tesla();
		s_teleport = Weapon<Teleport>("teleport", 10, 20, 0, 0f, 0f, 1f, 0f, 0f).gameObject;
	}

	public static void Assign(PlacementGrid grid)
	{
		grid.mine_pefab = s_mine;
		grid.spring_pefab = s_spring;
		grid.spring_l_pefab = s_springL;
		grid.spring_r_pefab = s_springR;
		grid.crossbow_pefab = s_crossbow;
		grid.minigan_pefab = s_minigun;
		grid.shotgun_prefub = s_shotgun;
		grid.sawgun_prefub = s_sawgun;
		grid.rocket_pefab = s_rocket;
		grid.stake_pefab = s_stake;
		grid.spicke_prefub = s_spikes;
		grid.waterPool_prefub = s_water;
		grid.minilaser_prefab = s_minilaser;
		grid.saw_pefab = s_saw;
		grid.axe_pefab = s_axe;
		grid.barrel_pefab = s_barrel;
		grid.block_pefab = s_block;
		grid.disco_prefub = s_disco;
		grid.firegun_prefab = s_firegun;
		grid.blackhole_prefub = s_blackhole;
		grid.icegun_prefab = s_icegun;
		grid.zerogravity_prefab = s_zeroG;
		grid.monstro_prefab = s_monstro;
		grid.lightning_pefab = s_tesla;
		grid.teleport_pefab = s_teleport;
	}

	/// <summary>
	/// A weapon root as PlacementGrid and GridElement handle it: the weapon class with its numbers
	/// (ammo, follow and attack radius, attack delay, damage, impulse), GridElement with its size in
	/// grid units (0.05 world units each, the origin at the top left), the box PlacementGrid tests,
	/// and the children with game components: "radius_renderer", "selection_renderer", "rune_icon".
	/// </summary>
	static T Weapon<T>(string name, int sizeX, int sizeY, int ammo, float follow, float attack, float delay, float damage, float impulse) where T : BaseWeapon
	{
		GameObject go = Prefab(name);
		go.layer = LayerMask.NameToLayer("weapon");
		T weapon = Add<T>(go);
		weapon.m_maxAmmo = ammo;
		weapon.m_followRadius = follow;
		weapon.m_attackRadius = attack;
		weapon.m_attackDelay = delay;
		weapon.m_damage = damage;
		weapon.m_impulse = impulse;
		GridElement element = Add<GridElement>(go);
		element.sizeX = sizeX;
		element.sizeY = sizeY;
		Box(go, sizeX * 0.05f, sizeY * 0.05f, sizeX * 0.025f, -sizeY * 0.025f);
		Add<RadiusRenderer>(go, "radius_renderer").transform.localPosition = new Vector3(sizeX * 0.025f, -sizeY * 0.025f, 0f);
		Add<SelectionRenderer>(go, "selection_renderer");
		RuneIcons(Add<RuneIcon>(go, "rune_icon").gameObject);
		return weapon;
	}

	/// <summary>
	/// An animated part that tells its weapon when the attack clip is over.
	/// </summary>
	static GameObject AttackClip(GameObject weapon, string path, string trigger, float seconds)
	{
		GameObject go = At(weapon, path);
		Add<AttackEnded>(go);
		Event(go, trigger, seconds, "TriggerAttackEnded");
		return go;
	}

	static GameObject Trigger(GameObject parent, string path, float w, float h)
	{
		GameObject go = At(parent, path);
		Box(go, w, h, 0f, 0f, true);
		return go;
	}

	/// <summary>
	/// A flying body (bolt, rocket, shuriken, ice shot, fish): its hits come as trigger contacts.
	/// </summary>
	static GameObject Projectile(string name, float w, float h)
	{
		GameObject go = Prefab(name);
		Box(go, w, h, 0f, 0f, true);
		return go;
	}

	static GameObject Sleeve(string name)
	{
		GameObject go = Prefab(name);
		Add<Sleeve>(go);
		return go;
	}

	// ---- explosives ----

	/// <summary>
	/// Wall/floor mine: explodes on touching a live part. Mine.SetInCenter sets its size and box.
	/// </summary>
	static GameObject Mine()
	{
		Mine mine = Weapon<Mine>("mine", 10, 10, 1, 3f, 0.5f, 0.1f, 900f, 5f);
		mine.m_impul = 8f;
		mine.m_impulseRadius = 3f;
		Set(mine, "m_boomWallPref", Blast("mine_boom_wall"));
		Set(mine, "m_bommPref", Blast("mine_boom"));
		return mine.gameObject;
	}

	/// <summary>
	/// An explosion left in the scene, with its horizontal and vertical rings.
	/// </summary>
	static GameObject Blast(string name)
	{
		GameObject blast = Prefab(name);
		At(blast, "ringH");
		At(blast, "ringV").SetActive(false);
		return blast;
	}

	/// <summary>
	/// Spring: a live part landing on its plate ("phBody") launches it. Up springs animate under
	/// spring_holder, side springs under "spring_side_holder 1".
	/// </summary>
	static GameObject Spring(string name, Spring.SpringType type)
	{
		Spring spring = Weapon<Spring>(name, 20, 10, 3, 1.5f, 0.6f, 0.5f, 150f, 0f);
		spring.m_type = type;
		GameObject go = spring.gameObject;
		Add<SpringAttack>(go, "phBody");
		Add<CircleProgressor>(go, "circle_progressor");
		string holder = type == global::Spring.SpringType.UP ? "spring_holder/spring_animation_holder" : "spring_side_holder 1/spring_side_animation_holder";
		At(go, holder + "/fire_02").SetActive(false);
		return go;
	}

	static GameObject Rocket()
	{
		Rocket rocket = Weapon<Rocket>("rocket", 30, 15, 2, 14f, 12f, 1.5f, 0f, 6f);
		GameObject go = rocket.gameObject;
		const string wheel = "bazooka/move/bazooka_inside/wheel/";
		GameObject top = AttackClip(go, wheel + "rocket_top", "attack", 0.5f);
		Add<EndReload>(top);
		Event(top, "reload", 1f, "TriggerEndReload");
		AttackClip(go, wheel + "rocket_bot", "attack", 0.5f);
		Add<SimpleProgressor>(go, wheel + "bar/progressor");

		GameObject bullet = Projectile("rocketBullet", 0.5f, 0.2f);
		RocketBullet rb = Add<RocketBullet>(bullet);
		rb.m_speed = 10;
		rb.m_explosionPref = Prefab("rocket_explosion");
		BulletStat stat = Add<BulletStat>(bullet);
		stat.m_isActive = true;
		stat.m_damage = 300f;
		stat.m_impulse = 6f;
		stat.m_type = PlacementGrid.ROCKET;
		At(bullet, "chicken").SetActive(false);
		rocket.m_bullet = bullet;
		return go;
	}

	/// <summary>
	/// Saw, axe and barrel: a piece spinning in the centre (child "saw", "axes", "barrels").
	/// </summary>
	static GameObject Spinner<T>(string name, int ammo, float attack, float delay, float damage, float impulse, float rotationSpeed) where T : BaseWeapon
	{
		T weapon = Weapon<T>(name, 20, 20, ammo, 3f, attack, delay, damage, impulse);
		weapon.m_rotationSpeed = rotationSpeed;
		return weapon.gameObject;
	}

	// ---- fire guns ----

	static GameObject Crossbow()
	{
		Crossbow crossbow = Weapon<Crossbow>("crossbow", 30, 15, 5, 14f, 12f, 1f, 150f, 3f);
		GameObject go = crossbow.gameObject;
		Add<SimpleProgressor>(go, "arbalet/move/bow_back/bow_part1/progressor");
		GameObject bolt = Projectile("bolt", 0.5f, 0.1f);
		Add<BoltCollision>(bolt);
		crossbow.m_bullet = bolt;
		return go;
	}

	static GameObject Minigun()
	{
		MiniganFake minigun = Weapon<MiniganFake>("minigun", 30, 15, 30, 14f, 12f, 0.1f, 20f, 1f);
		GameObject go = minigun.gameObject;
		GameObject body = AttackClip(go, "miniguntop/body", "attack", 0.2f);
		Add<MiniganSleeveCreater>(body);
		Event(body, "attack", 0.05f, "Create");
		Add<SimpleProgressor>(go, "miniguntop/body/progressor");
		Set(minigun, "m_sleevePref", Sleeve("minigun_sleeve"));
		return go;
	}

	static GameObject Shotgun()
	{
		Shotgun shotgun = Weapon<Shotgun>("shotgun", 30, 15, 6, 10f, 8f, 1f, 60f, 4f);
		GameObject go = shotgun.gameObject;
		AttackClip(go, "shotgun_animation", "attack", 0.3f);
		Add<SimpleProgressor>(go, "shotgun_animation/progressor");
		Set(shotgun, "m_shoot", Prefab("shotgun_shoot"));
		Set(shotgun, "m_sleevePref", Sleeve("shotgun_sleeve"));
		return go;
	}

	static GameObject Sawgun()
	{
		Sawgun sawgun = Weapon<Sawgun>("sawgun", 30, 15, 8, 14f, 12f, 0.8f, 80f, 2f);
		GameObject go = sawgun.gameObject;
		AttackClip(go, "suriken_animation", "attack", 0.3f);
		Add<SimpleProgressor>(go, "suriken_animation/progressor");
		GameObject suriken = Projectile("suriken", 0.4f, 0.4f);
		Add<Suriken>(suriken);
		Set(sawgun, "m_suriken", suriken);
		return go;
	}

	static GameObject Icegun()
	{
		icegun gun = Weapon<icegun>("icegun", 20, 20, 5, 14f, 12f, 1f, 5f, 2f);
		GameObject bullet = Projectile("ice_bullet", 0.3f, 0.3f);
		IceCollision ice = Add<IceCollision>(bullet);
		GameObject frost = Prefab("frost");
		for (int i = 0; i < 3; i++) At(frost, "frost" + i);
		Set(ice, "m_frostPref", frost);
		Add<BulletStat>(bullet).m_isActive = true;
		gun.m_bullet = bullet;
		return gun.gameObject;
	}

	/// <summary>
	/// Laser pair post: its ray (a trigger) reaches the other post.
	/// </summary>
	static GameObject MiniLaser()
	{
		MiniLaser laser = Weapon<MiniLaser>("minilaser", 10, 20, 10, 0f, 0f, 1f, 40f, 1f);
		GameObject go = laser.gameObject;
		GameObject ray = Trigger(go, "ray", 1f, 0.3f);
		Add<MinilaserRay>(ray);
		Add<CircleProgressor>(go, "minilaser_base/circle_progressor");
		return go;
	}

	// ---- melee ----

	/// <summary>
	/// Stake on a wall or the roof: its sensors start the strike and let the body go, the tip holds
	/// the part it pierces. Its clip clears the attack-ended flag once the stake is back in.
	/// </summary>
	static GameObject Stake()
	{
		Stake stake = Weapon<Stake>("stake", 20, 10, 3, 3f, 0f, 1f, 200f, 0f);
		GameObject go = stake.gameObject;
		Event(AttackClip(go, "stake 1/animation", "attack", 0.5f), "attack", 2f, "Reset");
		Add<StakeFixSensor>(Trigger(go, "stake 1/animation/stake", 0.3f, 0.3f));
		Add<CircleProgressor>(go, "circle_progressor");
		Add<StakeSensor>(Trigger(go, "sensor", 0.6f, 2f));
		Add<StakeSensor>(Trigger(go, "sensorDeleteJoints", 0.6f, 0.6f));
		return go;
	}

	static GameObject Spikes()
	{
		Spikes spikes = Weapon<Spikes>("spikes", 30, 10, 10, 2f, 0f, 0.5f, 50f, 0f);
		GameObject go = spikes.gameObject;
		for (int i = 1; i <= 3; i++)
			foreach (string blood in new[] { "blood0", "blood1", "blood2" })
				At(go, "ship_1 (1)/ship/spikes/spike" + i + "/" + blood).SetActive(false);
		Add<SimpleProgressor>(go, "progressor");
		Add<SpikeSensor>(Trigger(go, "sensor", 1.4f, 0.4f));
		return go;
	}

	// ---- other ----

	/// <summary>
	/// A pool of piranhas: the water (a mesh) and the fish it makes.
	/// </summary>
	static GameObject WaterPool()
	{
		WaterPool pool = Weapon<WaterPool>("water_pool", 60, 40, 0, 0f, 0f, 0.5f, 15f, 0f);
		GameObject go = pool.gameObject;
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		Add<MeshRenderer>(go, "water").gameObject.AddComponent<Water>();
		GameObject fish = Projectile("fish", 0.4f, 0.2f);
		Fish f = Add<Fish>(fish);
		Set(f, "m_ammo", 5);
		Set(f, "m_ammoMax", 5);
		Set(pool, "m_fishPref", fish);
		Set(pool, "m_splash", Prefab("water_splash"));
		Set(pool, "m_waterPush", 2f);
		return go;
	}

	/// <summary>
	/// The block: a centre piece other weapons mount on; its four faces are the zones they snap to.
	/// Each face sits where PlacementGrid's snap offsets (left +70/-50 px, right -20/-50, top
	/// +50/-70, bottom +50/+20) put a weapon flush against that side, centred on it; its box is the
	/// strip beside the side, which the snapped weapon covers.
	/// </summary>
	static GameObject Block()
	{
		Block block = Weapon<Block>("block", 20, 20, 0, 0f, 0f, 1f, 0f, 0f);
		GameObject go = block.gameObject;
		go.tag = "walls";
		Face(go, "block_left", -0.7f, 0f, 0.7f, 1f, 0.35f, -0.5f);
		Face(go, "block_right", 1.2f, 0f, 0.7f, 1f, 0.15f, -0.5f);
		Face(go, "block_top", 0f, 0.7f, 1f, 0.7f, 0.5f, -0.35f);
		Face(go, "block_bottom", 0f, -1.2f, 1f, 0.7f, 0.5f, -0.15f);
		return go;
	}

	static void Face(GameObject block, string name, float x, float y, float w, float h, float boxX, float boxY)
	{
		GameObject face = At(block, name);
		face.transform.localPosition = new Vector3(x, y, 0f);
		face.layer = LayerMask.NameToLayer("placement_grid");
		Box(face, w, h, boxX, boxY, true);
	}

	static GameObject ZeroGravity()
	{
		ZeroGravity zeroG = Weapon<ZeroGravity>("zero_gravity", 20, 20, 1, 0f, 0f, 1f, 0f, 0f);
		Set(zeroG, "m_zeroGTime", 5f);
		Add<ZeroGSensor>(Trigger(zeroG.gameObject, "sensor", 2f, 2f));
		return zeroG.gameObject;
	}

	/// <summary>
	/// Tesla pair post: no attack radius of its own; its ray, stretched to the partner, shocks.
	/// </summary>
	static GameObject Tesla()
	{
		Tesla tesla = Weapon<Tesla>("lightning", 10, 20, 10, 0f, 0f, 1f, 5f, 2f);
		GameObject ray = Trigger(tesla.gameObject, "ray", 1f, 0.3f);
		ray.tag = "tesla_ray";
		Add<TeslaRay>(ray);
		return tesla.gameObject;
	}
}
