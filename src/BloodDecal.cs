/*
 * Fades a blood sprite out after BeginFade is called: each frame alpha follows the remaining
 * one-second life, and the object is destroyed once life drops below zero.
 */
using UnityEngine;

public class BloodDecal : MonoBehaviour {

	SpriteRenderer		m_sprite;
	float				m_life = 1.0f;
	bool				m_needFade = false;

	// Use this for initialization
	void Start () {
	
		m_sprite = transform.Find("sprite").GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_needFade) {
			m_life -= Time.deltaTime;
			if (m_life < 0) {
				Destroy(gameObject);
				return;
			}
			Color c = m_sprite.color;
			c.a = m_life;
			m_sprite.color = c;
		}
	}

	public void BeginFade() {
		m_needFade = true;
	}
}
