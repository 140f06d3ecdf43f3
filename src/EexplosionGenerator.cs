using UnityEngine;

public class EexplosionGenerator : MonoBehaviour {

    public GameObject m_exp;

    float m_time;

    GameObject m_f;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        m_time += Time.deltaTime;

        // Every 1.5 seconds the previous explosion is removed and a new one is made as a child.
        if(m_time > 1.5) { 

            if(m_f)
            {
                Destroy(m_f);
            }

            m_time = 0;

            m_f = Instantiate(m_exp, transform.position, transform.rotation);
            m_f.transform.parent = transform;

        }

	}
}
