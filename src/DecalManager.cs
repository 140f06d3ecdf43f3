using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns blood splashes, blood and explosion decals and the ragdoll's shock print as its own
/// children, so DestroyAllBlood can clear a round's mess at once. Each new decal asks the
/// MaskManager to render its mask again.
/// </summary>
public class DecalManager : MonoBehaviour
{
	public GameObject m_bloodSplash_prefab;
	public GameObject m_minigunBlood_prefab;
	public GameObject m_springBlood_prefab;
	public GameObject m_bloodDecal_prefab;
	public GameObject m_explosionDecal_prefab;
	public GameObject m_shockDecal_prefab;

	private MaskManager m_maskManager;
	/// <summary>
	/// Blood decals in spawn order. Past MAX_DECALS the oldest one fades out.
	/// </summary>
	private List<BloodDecal> m_decals = new List<BloodDecal>();
	private const int MAX_DECALS = 100;

	void Start()
	{
		// Kept across scene loads, along with the blood it holds, until DestroyAllBlood.
		DontDestroyOnLoad(gameObject);

		m_maskManager = GameObject.Find("MaskManager").GetComponent<MaskManager>();
	}

	/// <summary>
	/// A splash flying along dir (its particles leave decals where they land) and a decal on the
	/// spot; either can be left out.
	/// </summary>
	public void SpawnAllBlood(Vector3 pos, Vector3 dir, float scale, bool withDecal, bool withParticle)
	{
		float angle = LightingSegment.GetAngle(dir);

		if (withParticle)
		{
			Spawn(m_bloodSplash_prefab, pos, angle, scale);
		}
		if (withDecal)
		{
			SpawnOnlyBloodDeal(pos, (int)angle, scale);
		}
	}

	public void SpawnOnlyBloodDeal(Vector3 pos, int angle, float scale)
	{
		m_decals.Add(Spawn(m_bloodDecal_prefab, pos, angle, scale).GetComponent<BloodDecal>());
		if (m_decals.Count > MAX_DECALS)
		{
			m_decals[0].BeginFade();
			m_decals.RemoveAt(0);
		}
		m_maskManager.NeedGenerateMask();
	}

	public void SpawnExplotionDecal(Vector3 pos, float scale)
	{
		Spawn(m_explosionDecal_prefab, pos, 0, scale);
		m_maskManager.NeedGenerateMask();
	}

	public void SpawnMinigunBlood(Vector3 pos, Vector3 dir)
	{
		Spawn(m_minigunBlood_prefab, pos, LightingSegment.GetAngle(dir), 1);
	}

	public void SpawnSpringBlood(Vector3 pos, Vector3 dir)
	{
		Spawn(m_springBlood_prefab, pos, LightingSegment.GetAngle(dir), 1);
	}

	/// <summary>
	/// Burns the ragdoll's outline where it stood when the shock began: one child per part, named
	/// as the ragdoll's parts, placed and turned like that part. Parts already torn off carry no
	/// current and leave no print.
	/// </summary>
	public void SpawnRagdollShockDecal(Vector3 headPos, Quaternion headRot, bool headDead,
	                                   Vector3 body0Pos, Quaternion body0Rot, bool body0Dead,
	                                   Vector3 armL0Pos, Quaternion armL0Rot, bool armL0Dead,
	                                   Vector3 armL1Pos, Quaternion armL1Rot, bool armL1Dead,
	                                   Vector3 armR0Pos, Quaternion armR0Rot, bool armR0Dead,
	                                   Vector3 armR1Pos, Quaternion armR1Rot, bool armR1Dead,
	                                   Vector3 legL0Pos, Quaternion legL0Rot, bool legL0Dead,
	                                   Vector3 legL1Pos, Quaternion legL1Rot, bool legL1Dead,
	                                   Vector3 legR0Pos, Quaternion legR0Rot, bool legR0Dead,
	                                   Vector3 legR1Pos, Quaternion legR1Rot, bool legR1Dead)
	{
		Transform decal = Spawn(m_shockDecal_prefab, Vector3.zero, 0, 1).transform;

		PlaceShockPart(decal, "head", headPos, headRot, headDead);
		PlaceShockPart(decal, "body0", body0Pos, body0Rot, body0Dead);
		PlaceShockPart(decal, "armL0", armL0Pos, armL0Rot, armL0Dead);
		PlaceShockPart(decal, "armL1", armL1Pos, armL1Rot, armL1Dead);
		PlaceShockPart(decal, "armR0", armR0Pos, armR0Rot, armR0Dead);
		PlaceShockPart(decal, "armR1", armR1Pos, armR1Rot, armR1Dead);
		PlaceShockPart(decal, "legL0", legL0Pos, legL0Rot, legL0Dead);
		PlaceShockPart(decal, "legL1", legL1Pos, legL1Rot, legL1Dead);
		PlaceShockPart(decal, "legR0", legR0Pos, legR0Rot, legR0Dead);
		PlaceShockPart(decal, "legR1", legR1Pos, legR1Rot, legR1Dead);

		m_maskManager.NeedGenerateMask();
	}

	public void DestroyAllBlood()
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		m_decals.Clear();
	}

	void PlaceShockPart(Transform decal, string partName, Vector3 pos, Quaternion rot, bool isDead)
	{
		Transform part = decal.Find(partName);
		part.position = new Vector3(pos.x, pos.y, part.position.z);
		part.rotation = rot;
		part.gameObject.SetActive(!isDead);
	}

	/// <summary>
	/// Keeps the prefab's depth, as DamagesManager does, and scales the prefab's own size.
	/// </summary>
	GameObject Spawn(GameObject prefab, Vector3 pos, float angle, float scale)
	{
		Vector3 spawnPos = new Vector3(pos.x, pos.y, prefab.transform.position.z);
		GameObject obj = Instantiate(prefab, spawnPos, Quaternion.Euler(0, 0, angle), transform);
		obj.transform.localScale = prefab.transform.localScale * scale;
		return obj;
	}
}
