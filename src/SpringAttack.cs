/*
 * Sits on the spring's physics body and turns collisions into spring actions. When a living Player
 * part hits it, the part goes to the parent Spring's AttakeRagdoll, and then each tracked Monstro
 * is pushed along the spring's direction with strength 4. A Monstro is tracked from the moment its
 * Bugs child makes contact and dropped 0.3 s after contact ends. Spring.BuildingMode calls Reset
 * to empty the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpringAttack : MonoBehaviour
{
	List<Monstro>	m_arrMonstro = new List<Monstro>();
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnCollisionEnter2D(Collision2D _collision)
	{
		if (_collision.gameObject.tag == "Player" &&
		    _collision.gameObject.GetComponent<RagdollPart>().isDead == false)
		{
			gameObject.transform.parent.gameObject.GetComponent<Spring>().AttakeRagdoll (_collision.gameObject.GetComponent<RagdollPart>());
			for(int i = 0; i < m_arrMonstro.Count; i++)
			{
				// A monster that came back before its removal is listed twice; it is pushed once.
				if (m_arrMonstro.IndexOf(m_arrMonstro[i]) < i)
					continue;
				m_arrMonstro[i].AddImpulse(gameObject.transform.parent.gameObject.GetComponent<Spring>().impulseDirection.normalized * 4f);
			}
		}
		
		if (_collision.gameObject.name == "Bugs")
		{
			m_arrMonstro.Add (_collision.gameObject.transform.parent.gameObject.GetComponent<Monstro>());
		}
	}
	
	void OnCollisionExit2D(Collision2D _collider)
	{
		
		if (_collider.gameObject.name == "Bugs")
		{
			StartCoroutine(RemoveFromArray(_collider.gameObject.transform.parent.gameObject.GetComponent<Monstro>()));
		}
	}
	
	IEnumerator RemoveFromArray(Monstro _monstro)
	{
		yield return new WaitForSeconds(0.3f);
		m_arrMonstro.Remove(_monstro);
	}
	
	public void Reset()
	{
		m_arrMonstro.Clear ();
	}
}
