using UnityEngine;

/// <summary>
/// Holds the object that stands for a scene wall in wall damage (weapon type 36): RagdollPart
/// moves it to the centre of the wall that was hit, and a Wallality reads from its position which
/// wall that was.
/// </summary>
public static class WallManager
{
	private static GameObject m_fakeWall;

	/// <summary>
	/// Made on first use, so the first round has one before any Reset.
	/// </summary>
	public static GameObject fakeWall
	{
		get
		{
			if (m_fakeWall == null)
			{
				Reset();
			}
			return m_fakeWall;
		}
	}

	/// <summary>
	/// Replaces the fake wall with a new one at the origin. It is kept across scene loads, as Reset
	/// is called just as the empty scene is loaded.
	/// </summary>
	public static void Reset()
	{
		if (m_fakeWall != null)
		{
			Object.Destroy(m_fakeWall);
		}
		m_fakeWall = new GameObject();
		m_fakeWall.name = "fakeWall";
		Object.DontDestroyOnLoad(m_fakeWall);
	}
}
