/*
 * Counts down a shell's lifetime and then only flags it dead. Removing the object is left to the
 * owner polling IsDead, as Shotgun.Update does.
 */
using UnityEngine;

public class Sleeve : MonoBehaviour
{

    private bool m_dead;
    public float m_lifeTime = 0.5f;

	private void Start()
	{
        
    }

	// Update is called once per frame
	private void Update()
	{
        if (m_dead)
            return;

        m_lifeTime -= Time.deltaTime;
        if (m_lifeTime < 0.0f)
        {
            // Clamped to zero, so the lifetime never goes negative after expiry.
            m_lifeTime = 0.0f;
            m_dead = true;
        }
	}

    public bool IsDead()
    {
        return m_dead;
    }
}
