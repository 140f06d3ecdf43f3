using UnityEngine;

/// <summary>
/// Makes the door hiders that empty weapons leave the scene through, as its own children, so
/// DestroyAllHiders can clear them once the round is over.
/// </summary>
public class WeaponsHideManager : MonoBehaviour
{
	public GameObject m_hider_prefab;

	void Start()
	{
		// Kept across scene loads, like the weapons whose hiders it holds.
		DontDestroyOnLoad(gameObject);
	}

	public GameObject CreateHider(Vector3 position, Quaternion rotation)
	{
		return Instantiate(m_hider_prefab, position, rotation, transform);
	}

	public void DestroyAllHiders()
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}
}
