/*
 * Every 1.5 seconds of game time, destroys the previous explosion and instantiates a new one from
 * m_exp at this object's pose, parented to it. At most one spawned explosion exists at a time.
 */
using UnityEngine;

public class EexplosionGenerator : MonoBehaviour {

    public GameObject m_exp;

    float m_time;

    GameObject m_explosion;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        m_time += Time.deltaTime;

        if(m_time > 1.5) { 

            if(m_explosion)
            {
                Destroy(m_explosion);
            }

            m_time = 0;

            m_explosion = Instantiate(m_exp, transform.position, transform.rotation);
            m_explosion.transform.parent = transform;

        }

	}
}
