/*
 * Destroys its game object once the attached particle system reports it has stopped, checking
 * every frame.
 */
using UnityEngine;

public class DestroyWhenParticleSystemEnded : MonoBehaviour
{
    private ParticleSystem ps;

    void Start()
    {
        ps = this.GetComponent<ParticleSystem>();
    }
    
    void Update()
    {
        if (ps.isStopped)
        {
            Destroy(this.gameObject);
        }
    }
}
