using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the teleports, at most a pair, from the grid's teleport prefab. The first one made is the
/// one whose sale refunds the pair.
/// </summary>
public class TeleportManager : MonoBehaviour
{
	List<GameObject> m_arrTeleports = new List<GameObject>();

	public bool IsTeleportAvailable()
	{
		return m_arrTeleports.Count < 2;
	}

	public bool IsTeleportExist()
	{
		return m_arrTeleports.Count > 0;
	}

	public GameObject GetTeleport()
	{
		GameObject teleport = Instantiate(GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().teleport_pefab);
		teleport.GetComponent<Teleport>().Init(m_arrTeleports.Count == 0);
		m_arrTeleports.Add(teleport);
		return teleport;
	}

	/// <summary>
	/// The other teleport of a complete pair; null while there is only one.
	/// </summary>
	public GameObject GetPair(GameObject teleport)
	{
		if (m_arrTeleports.Count < 2)
			return null;
		return m_arrTeleports[0] == teleport ? m_arrTeleports[1] : m_arrTeleports[0];
	}

	public void RemoveTeleport(GameObject obj)
	{
		m_arrTeleports.Remove(obj);
	}

	/// <summary>
	/// Called when a round stops. The teleports here spawn no cube, so there is nothing to remove.
	/// </summary>
	public void DestroyCube()
	{
	}
}
