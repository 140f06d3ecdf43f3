/*
 * Keeps the live rocket objects so they can be redirected or destroyed together, and RocketBullet
 * removes itself when its explosion ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class RocketBulletManager : MonoBehaviour
{
	private List<GameObject> m_arrBullets = new List<GameObject>();
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	public void AddBullet(GameObject _bullet)
	{
		m_arrBullets.Add(_bullet);
	}

	public void RemoveBullet(GameObject _bullet)
	{
		m_arrBullets.Remove(_bullet);
	}

	public void ChangeTarget(GameObject _target)
	{
		GameObject _point = _target.transform.Find("pointForRocket").gameObject;
		for(int i = 0; i < m_arrBullets.Count; i ++)
		{
			// Only rockets within 5 units of the target's pointForRocket child are sent there and
			// flagged as moving to a teleport.
			if(Vector3.Distance(_point.transform.position, m_arrBullets[i].transform.position) < 5)
			{
				m_arrBullets[i].GetComponent<RocketBullet>().SetTarget(_point);
				m_arrBullets[i].GetComponent<RocketBullet>().isMoveToTeleport = true;
			}
		}
	}

	public void Clear()
	{
		for(int i = 0; i < m_arrBullets.Count; i ++)
		{
			Destroy(m_arrBullets[i]);
		}
		m_arrBullets.Clear();
	}
}
