/*
 * Turns particle collisions into blood decals: each collision point goes to the DecalManager
 * object's SpawnOnlyBloodDeal with a random integer from 1 to 359 and 0.4.
 */
using UnityEngine;

public class BloodParticles : MonoBehaviour {

	ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[16];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnParticleCollision(GameObject other) {
		ParticleSystem particles = GetComponent<ParticleSystem> ();
		int numCollisions = particles.GetSafeCollisionEventSize();
		// The array is only replaced when it is too small, so it keeps its largest size between
		// collisions.
		if (collisionEvents.Length < numCollisions) {
			collisionEvents = new ParticleCollisionEvent[numCollisions];
		}
		
		int numCollisionEvents = particles.GetCollisionEvents(other, collisionEvents);
		for (int i = 0; i < numCollisionEvents; ++i) {
			Vector3 point = collisionEvents[i].intersection;
			GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnOnlyBloodDeal(point, Random.Range(1, 360),0.4f);
		}

	}

}
