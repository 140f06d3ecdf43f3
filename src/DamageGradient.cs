/*
 * Fires the "blink" trigger on this object's Animator, which Start fetches, so Blink needs Start
 * to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageGradient : MonoBehaviour
{
    private Animator m_anim;

    // Use this for initialization
    void Start ()
    {
        m_anim = gameObject.GetComponent<Animator>();
    }

    public void Blink ()
    {
        m_anim.SetTrigger("blink");
    }
}
