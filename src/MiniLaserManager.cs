/*
 * Pairs mini lasers in the order they are added, using one static list. An odd count means the
 * last laser is still waiting for a partner.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniLaserManager : MonoBehaviour
{
    static List<GameObject> m_arrLasers = new List<GameObject>();





    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// When the count is odd, the newcomer links to the last laser and becomes main. The first two
    /// lasers pair up, the third waits, and the fourth pairs with the third.
    /// </summary>
    public static void AddLaser(GameObject _laser)
    {
        if (m_arrLasers.Count % 2 != 0) {
            m_arrLasers[m_arrLasers.Count-1].GetComponent<MiniLaser>().connectedLaser = _laser;

            _laser.GetComponent<MiniLaser>().connectedLaser = m_arrLasers[m_arrLasers.Count - 1];
            _laser.GetComponent<MiniLaser>().SetAsMain();
        }
        m_arrLasers.Add(_laser);
    }

    public static void RemoveLaser(GameObject _laser)
    {
        m_arrLasers.Remove(_laser);
    }

    /// <summary>
    /// True while a laser is waiting for a partner.
    /// </summary>
    public static bool needLaser()
    {
        if (m_arrLasers.Count % 2 == 0)
            return false;
        return true;
    }

}
