using UnityEngine;

/// <summary>
/// The particles that float over the scene while the ragdoll is in zero gravity. Stop lets the
/// particles already out drift away; Clear takes them off at once. They sit on the child
/// "particles", so the object itself stays active for GameObject.Find.
/// </summary>
public class ZeroGEffect : MonoBehaviour
{
	private GameObject m_particlesObj;
	private ParticleSystem m_particles;

	void Start()
	{
		DontDestroyOnLoad(gameObject);

		m_particlesObj = transform.Find("particles").gameObject;
		m_particles = m_particlesObj.GetComponent<ParticleSystem>();
	}

	public void Play()
	{
		m_particlesObj.SetActive(true);
		m_particles.Play();
	}

	public void Stop()
	{
		m_particles.Stop();
	}

	public void Clear()
	{
		// Switching the particles' object off removes those still in flight.
		m_particlesObj.SetActive(false);
	}
}
