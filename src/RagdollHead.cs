/*
 * Sets the Animator's next_head_idle integer to a random value from 1 through 6.
 */
using UnityEngine;

public class RagdollHead : MonoBehaviour {

    private Animator m_anim;

    void Start () {
        m_anim = GetComponent<Animator>();
    }

    public void SetNextIdleId()
    {
        m_anim.SetInteger("next_head_idle", Random.Range(1, 7));
    }
}
