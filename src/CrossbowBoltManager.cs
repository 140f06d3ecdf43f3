/*
 * Tracks fired crossbow bolts and removes landed ones over time. AddBolt fills m_arrBolts and
 * m_arrAngels together, so a bolt's stored rotation sits at the same index. Bolts passed to
 * AddAsHit join a queue that FixedUpdate empties oldest first, one bolt per random interval, and
 * ClearBolts drops everything at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossbowBoltManager : MonoBehaviour
{
	float m_currentTime;
	private List<Vector3> m_arrAngels = new List<Vector3>();
	private List<GameObject> m_arrBolts = new List<GameObject>();
	private List<GameObject> m_arrHit = new List<GameObject>();
	private List<GameObject> m_arrHitRagdoll = new List<GameObject>();
    private float m_maxTime = 1, m_minTime = 0.5f, m_timeToDelete = 1;
	int inRagdollCount = 0;

	void FixedUpdate()
	{
		UpdateDeleteBolt();
	}

	public void AddBolt(GameObject _new)
	{
		m_arrBolts.Add(_new);
		m_arrAngels.Add(_new.transform.localEulerAngles);
	}

	public void AddAsHit(GameObject _bolt, bool playerHit = false)
	{
        
		m_arrHit.Add(_bolt);
		// Hits on the player also feed Achievement11 the current count of such bolts, here and
		// again after each removal.
		if(playerHit) {
			m_arrHitRagdoll.Add(_bolt);
			Achievement11.Progress(m_arrHitRagdoll.Count);
        }
        
	}

	void RemoveBolt(GameObject _bolt)
	{
		
	}

	public void ClearBolts()
	{
		for(int i = 0; i < m_arrBolts.Count; i ++)
		{
			Destroy(m_arrBolts[i]);
			m_arrBolts[i] = null;
		}
		for(int i = 0; i < m_arrHitRagdoll.Count; i ++)
		{
			Destroy(m_arrHitRagdoll[i]);
			m_arrHitRagdoll[i] = null;
		}
        m_arrHitRagdoll.Clear();
		m_arrHit.Clear();
		m_arrBolts.Clear();
		m_arrAngels.Clear();
	}

	void UpdateDeleteBolt()
	{
		inRagdollCount = 0;
		if(m_arrHit.Count > 0)
		{
			m_currentTime += Time.deltaTime;
			// The first removal waits 1 second, and each later wait is drawn from 0.5 to 1 second.
			// The timer only runs while hits are queued.
			if(m_currentTime > m_timeToDelete)
			{
                m_timeToDelete = Random.Range(m_minTime, m_maxTime);
				m_currentTime = 0;
				m_arrHitRagdoll.Remove(m_arrHit[0]);
				Destroy(m_arrHit[0]);
				m_arrHit.RemoveAt(0);

				Achievement11.Progress(m_arrHitRagdoll.Count);
			}
		}
	}

	public void ResetAngle(GameObject _bolt)
	{
		// IndexOf returns -1 for a bolt never passed to AddBolt, and the list index then throws.
		int _index = m_arrBolts.IndexOf(_bolt);
		_bolt.transform.localEulerAngles = m_arrAngels[_index];
	}

	public void UpdateAngle(GameObject _bolt, float _angle)
	{
		int _index = m_arrBolts.IndexOf(_bolt);
		m_arrAngels[_index] = new Vector3(0, 0, _angle);
	}
}
