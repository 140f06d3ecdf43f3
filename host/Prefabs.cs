using System.Collections.Generic;
using UnityEngine;
using static Make;

/// <summary>
/// The prefabs the scene's serialized fields point at (weapons are in Weapons), with their game
/// components; art is left to the stand-in's blank placeholders.
/// </summary>
static class Prefabs
{
	public static GameObject Ragdoll, Cartoon, Tutorial, NewWeapon, Hider, DamageDone;
	public static GameObject BloodSplash, MinigunBlood, SpringBlood, BloodDecal, ExplosionDecal, ShockDecal;
	public static GameObject Blackholeality, Springality, Stakality, Wallality;

	public static void Make()
	{
		MakeRagdoll();
		MakeCartoon();
		MakeTutorial();

		NewWeapon = Prefab("new_weapon");

		Hider = Prefab("hider");
		Add<WeaponHider>(Hider);
		GameObject doors = At(Hider, "doors");
		Add<HiderAnim>(doors);
		Event(doors, "open", 0.3f, "DoorsOpened");
		Event(doors, "close", 0.3f, "DoorsClosed");

		DamageDone = Prefab("damage_done");
		DamageDone.transform.position = new Vector3(0f, 0f, -5f);
		Add<DamageDone>(DamageDone);

		BloodSplash = Splash("blood_splash");
		MinigunBlood = Splash("minigun_blood");
		SpringBlood = Splash("spring_blood");
		BloodDecal = Prefab("blood_decal");
		Add<BloodDecal>(BloodDecal);
		ExplosionDecal = Prefab("explosion_decal");
		ShockDecal = Prefab("shock_decal");

		MakeFatalities();
		Weapons.Make();
	}

	static GameObject Splash(string name)
	{
		GameObject splash = Prefab(name);
		Add<BloodSplash>(splash);
		Add<BloodParticles>(splash, "particles");
		return splash;
	}

	// ---- the ragdoll ----

	/// <summary>
	/// The twelve parts (names as Ragdoll.Init finds them), laid out as a body about its root, each
	/// with a body, a box and a hinge to the part it hangs from, tagged "Player" as the weapons
	/// check. Two audio sources: the main one on the root, the idle one on a child.
	/// </summary>
	static void MakeRagdoll()
	{
		Ragdoll = Prefab("ragdoll");
		Ragdoll ragdoll = Add<Ragdoll>(Ragdoll);
		ragdoll.m_iceSparksPrefab = Prefab("ice_sparks");
		Add<AudioSource>(Ragdoll);
		Add<AudioSource>(Ragdoll, "idle_sound");

		var parts = new Dictionary<string, RagdollPart>();
		Part(parts, "body/body0", null, 0f, 0.35f, 0.45f, 0.35f, "ragdoll");
		Part(parts, "head", "body/body0", 0f, 0.75f, 0.4f, 0.4f, "ragdoll");
		Part(parts, "body/body1", "body/body0", 0f, 0f, 0.4f, 0.35f, "ragdoll");
		Part(parts, "body/body2", "body/body1", 0f, -0.35f, 0.4f, 0.35f, "ragdoll");
		Part(parts, "armL/armL0", "body/body0", -0.35f, 0.3f, 0.15f, 0.4f, "ragdoll_arms");
		Part(parts, "armL/armL1", "armL/armL0", -0.35f, -0.1f, 0.15f, 0.4f, "ragdoll_arms");
		Part(parts, "armR/armR0", "body/body0", 0.35f, 0.3f, 0.15f, 0.4f, "ragdoll_arms");
		Part(parts, "armR/armR1", "armR/armR0", 0.35f, -0.1f, 0.15f, 0.4f, "ragdoll_arms");
		Part(parts, "legL/legL0", "body/body2", -0.12f, -0.75f, 0.18f, 0.45f, "ragdoll_legs");
		Part(parts, "legL/legL1", "legL/legL0", -0.12f, -1.2f, 0.18f, 0.45f, "ragdoll_legs");
		Part(parts, "legR/legR0", "body/body2", 0.12f, -0.75f, 0.18f, 0.45f, "ragdoll_legs");
		Part(parts, "legR/legR1", "legR/legR0", 0.12f, -1.2f, 0.18f, 0.45f, "ragdoll_legs");
		Add<RagdollHead>(parts["head"].gameObject);
		Add<RagdollNumber>(Ragdoll, "body/body0/number");
	}

	static void Part(Dictionary<string, RagdollPart> parts, string path, string parent, float x, float y, float w, float h, string layer)
	{
		GameObject go = At(Ragdoll, path);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer(layer);
		RagdollPart part = Add<RagdollPart>(go);
		Add<Rigidbody2D>(go);
		Box(go, w, h);
		parts[path] = part;
		if (parent == null) return;
		HingeJoint2D joint = Add<HingeJoint2D>(go);
		joint.connectedBody = parts[parent].GetComponent<Rigidbody2D>();
		joint.useLimits = true;
		joint.limits = new JointAngleLimits2D { min = -60f, max = 60f };
		Connect(part, parts[parent]);
	}

	static void Connect(RagdollPart a, RagdollPart b)
	{
		a.m_arrConnectedPart.Add(b.gameObject);
		b.m_arrConnectedPart.Add(a.gameObject);
	}

	// ---- screens ----

	/// <summary>
	/// The opening cartoon. Its clip plays from the start: the sound cues, then End.
	/// </summary>
	static void MakeCartoon()
	{
		Cartoon = Prefab("cartoon");
		Add<Cartoon>(Cartoon).m_cartoonHitBlockPrefab = Prefab("cartoon_hit_block");
		Add<DefaultState>(Cartoon).m_state = "cartoon";
		for (int i = 1; i <= 7; i++) Event(Cartoon, "cartoon", 0.5f * i, "Sound_" + i);
		Event(Cartoon, "cartoon", 4f, "End");
	}

	/// <summary>
	/// Tutorial stages "1".."6", each with its message; stage 1's button starts the tutorial,
	/// stage 6's finishes it.
	/// </summary>
	static void MakeTutorial()
	{
		Tutorial = Prefab("tutorial");
		Add<TutorialMsg1Text>(Tutorial, "1/text");
		Add<PlaceMineTutorialButton>(Tutorial, "1/b_ok");
		Add<TutorialMsg2Text>(Tutorial, "2/text");
		Add<TutorialMsg3Text>(Tutorial, "3/text");
		Add<TutorialMsg4Text>(Tutorial, "4/text");
		Add<TutorialMsg5Text>(Tutorial, "5/text");
		Add<TutorialMsg6Text>(Tutorial, "6/text");
		Add<MoneyAndWeaponsTutorialButton>(Tutorial, "6/b_ok");
	}

	// ---- fatalities ----

	static void MakeFatalities()
	{
		Blackholeality = Prefab("blackholeality");
		Set(Add<Blackholeality>(Blackholeality), "m_text", Caption("blackholeality_text", "BLACKHOLEALITY"));
		GameObject tear = At(Blackholeality, "blackholeality_animation");
		Add<BlackholealityAnimEvent>(tear);
		// Its clip plays from the start: the body is torn, then breaks apart.
		Add<DefaultState>(tear).m_state = "blackholeality";
		Event(tear, "blackholeality", 1f, "StartTear");
		Event(tear, "blackholeality", 2f, "EndTear");

		Springality = Prefab("springality");
		Set(Add<Springality>(Springality), "m_word", Caption("springality_text", "SPRINGALITY"));
		GameObject spring = At(Springality, "spring_holder/spring_animation_holder");
		Add<AttackEnded>(spring);
		Event(spring, "attack", 0.5f, "TriggerAttackEnded");

		Stakality = Prefab("stakality");
		Stakality stakality = Add<Stakality>(Stakality);
		Set(stakality, "m_blood", Prefab("stakality_blood"));
		Set(stakality, "m_word", Caption("stakality_text", "STAKEALITY"));

		Wallality = Prefab("wallality");
		Set(Add<Wallality>(Wallality), "m_text", Caption("wallality_text", "WALLALITY"));
		foreach (string wall in new[] { "wall_left", "wall_right", "wall_top", "wall_bot" })
			At(Wallality, wall).SetActive(false);
	}

	static GameObject Caption(string name, string text)
	{
		GameObject go = Prefab(name);
		Add<TextMesh>(go).text = text;
		return go;
	}
}

/// <summary>
/// Stands in for the engine starting an Animator's default state: when the object comes on, its
/// Animator plays m_state, so the events the host registered for that clip follow.
/// </summary>
public class DefaultState : MonoBehaviour
{
	public string m_state;

	void OnEnable()
	{
		GetComponent<Animator>().Play(m_state);
	}
}
