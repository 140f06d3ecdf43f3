/*
 * Spawns damage-number objects as its own children and destroys them all on request; it survives
 * scene loads and caches the GUIManager in Start.
 */
using UnityEngine;

public class DamagesManager : MonoBehaviour
{
    public GameObject m_damageDone_prefab;
    private GUIManager m_guiManager;

    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(gameObject);

        m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
		
	}

    /// <summary>
    /// Only x and y of pos are used, z comes from the prefab; the amount is handed to the spawned
    /// DamageDone through Init.
    /// </summary>
    public void AddDamage (Vector3 pos, float damage)
    {
        Vector3 spawnPos = new Vector3(pos.x, pos.y, m_damageDone_prefab.transform.position.z);
        GameObject dmgDone = Instantiate(m_damageDone_prefab, spawnPos, new Quaternion(), transform);
        dmgDone.GetComponent<DamageDone>().Init(damage);
        
    }

    public void DestroyAllDamages()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}
