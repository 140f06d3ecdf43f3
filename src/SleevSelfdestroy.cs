/*
 * Counts down m_lifeTime each frame and destroys its own GameObject once the time drops below
 * zero.
 */
using UnityEngine;

public class SleevSelfdestroy : MonoBehaviour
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

        // Time.deltaTime makes the lifetime wall-clock seconds, so 0.5 ends after about half a
        // second.
        m_lifeTime -= Time.deltaTime;
        if (m_lifeTime < 0.0f)
        {
            Destroy(gameObject);
        }
	}
    /// <summary>
    /// Reports m_dead; Update stops counting once that flag is set.
    /// </summary>
    public bool IsDead()
    {
        return m_dead;
    }
}
