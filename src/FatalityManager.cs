using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the finishing move of the weapon that broke the body, where the game has one, and
/// switches the game to fatality mode: the camera shows only the ragdoll, the backdrop and the
/// fatality, and the weapons wait. The fatality stays until DestroyCurrFatality after the round.
/// </summary>
public class FatalityManager : MonoBehaviour
{
	public GameObject m_blackholeality_prefab;
	public GameObject m_springality_prefab;
	public GameObject m_stakality_prefab;
	public GameObject m_wallality_prefab;

	private GameObject m_currFatality;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Weapon types without a fatality (all but black hole, springs, stake, block and the scene
	/// walls) start nothing and leave the game in play mode.
	/// </summary>
	public void Create(int weaponType, RagdollPart part, GameObject weapon)
	{
		switch (weaponType)
		{
			case PlacementGrid.BLACKHOLE:
				StartFatality(m_blackholeality_prefab, part);
				if (!GameSave.IsSteamAchievementOpened(GameSave.A_Blackholeality))
					GameSave.OpenSteamAchievement(GameSave.A_Blackholeality);
				break;

			case PlacementGrid.SPRING:
			case PlacementGrid.SPRING_L:
			case PlacementGrid.SPRING_R:
				// Init reads the spring's placement, so the spring is handed over first.
				Springality springality = StartFatality(m_springality_prefab, part).GetComponent<Springality>();
				springality.SetSpring(weapon);
				springality.Init();
				Achievement8.Complete();
				break;

			case PlacementGrid.STAKE:
				StartFatality(m_stakality_prefab, part);
				Achievement92.Progress();
				break;

			case PlacementGrid.WALLS_WEAPONS:
			case PlacementGrid.BLOCK:
				StartCoroutine(CreateWallality(StartFatality(m_wallality_prefab, part).GetComponent<Wallality>(), weapon));
				if (!GameSave.IsSteamAchievementOpened(GameSave.A_Wallality))
					GameSave.OpenSteamAchievement(GameSave.A_Wallality);
				break;
		}
	}

	public void DestroyCurrFatality()
	{
		if (m_currFatality != null)
		{
			Destroy(m_currFatality);
			m_currFatality = null;
			GameObject.Find("Main Camera").GetComponent<MainCamera>().NormalMode();
		}
	}

	GameObject StartFatality(GameObject prefab, RagdollPart part)
	{
		m_currFatality = Instantiate(prefab, part.transform.position, Quaternion.identity);

		Game.state = Game.FATALITY_MODE;
		GameObject.Find("Main Camera").GetComponent<MainCamera>().FatalityMode();
		// The clear camera takes the picture that the wipe starts from, so it sees what the main
		// camera sees; ClearScreen puts it back to normal when the wipe ends.
		GameObject.Find("ClearScreen").GetComponent<ClearScreen>().GetClearCam().FatalityMode();
		GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().AllWeaponsFatalityWaitMode();

		return m_currFatality;
	}

	/// <summary>
	/// Wallality.Start resets its position and takes its audio source, so Create waits one frame
	/// for it.
	/// </summary>
	IEnumerator CreateWallality(Wallality wallality, GameObject wall)
	{
		yield return null;
		wallality.Create(wall);
	}
}
