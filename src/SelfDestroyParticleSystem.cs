/*
 * Removes its own GameObject once the child particle system named "particle_system" has stopped
 * playing.
 */
using UnityEngine;

public class SelfDestroyParticleSystem : MonoBehaviour
{
	private ParticleSystem ps;
	
	private void Start()
	{
		ps = transform.Find("particle_system").GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if(ps.isStopped)
			Destroy(gameObject);
	}
}
