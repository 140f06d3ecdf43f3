using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs the tesla posts as MiniLaserManager pairs the lasers.
/// </summary>
public static class LightningManager
{
	static List<GameObject> m_arrLightnings = new List<GameObject>();

	/// <summary>
	/// Posts pair up in placement order: an odd count means the last one waits, so the newcomer
	/// links to it and becomes the main post.
	/// </summary>
	public static void AddLightnings(GameObject _lightning)
	{
		if (m_arrLightnings.Count % 2 != 0)
		{
			GameObject last = m_arrLightnings[m_arrLightnings.Count - 1];
			last.GetComponent<Tesla>().connectedTesla = _lightning;

			_lightning.GetComponent<Tesla>().connectedTesla = last;
			_lightning.GetComponent<Tesla>().SetAsMain();
		}
		m_arrLightnings.Add(_lightning);
	}

	/// <summary>
	/// Removal does not undo the pairing already set on the remaining posts.
	/// </summary>
	public static void RemoveLightnings(GameObject _lightning)
	{
		m_arrLightnings.Remove(_lightning);
	}

	public static bool needLightning()
	{
		return m_arrLightnings.Count % 2 != 0;
	}
}
