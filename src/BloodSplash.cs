using UnityEngine;

public class BloodSplash : MonoBehaviour {

	ParticleSystem m_particles;
	GameObject m_bloodHolder;

	// Use this for initialization
	void Start () {
		m_bloodHolder = GameObject.Find("DecalManager").gameObject;
		m_particles = transform.Find("particles").GetComponent<ParticleSystem>();

		//Move to Decal Manager`s child

		transform.parent = m_bloodHolder.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Removes the splash once its particle system has stopped.
		if (m_particles.isStopped) {
			Destroy(gameObject);
		}
	}
}
