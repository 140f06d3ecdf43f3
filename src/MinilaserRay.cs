/*
 * Beam trigger of a MiniLaser. A Player collider that enters while the laser is in ATTACK is
 * remembered. Each Update, if that part is alive and the laser is still attacking, it forces one
 * attack and sets the laser to IDLE, so each time the laser enters ATTACK it deals at most one
 * hit. SetLaser must be called before any trigger event.
 */
using UnityEngine;
using System;

public class MinilaserRay : MonoBehaviour
{

    MiniLaser m_minilaser;

    bool m_needAttack = false;

    GameObject m_lastPart;

    Renderer m_renderer = null;

    public bool needAttack
    {
        get
        {
            return m_needAttack;
        }
    }


    void Start()
    {
        m_renderer = GetComponent<Renderer>();
        // Draws the beam mesh on the "Back" layer at order 18.
        m_renderer.sortingOrder = 18; 
        m_renderer.sortingLayerName = "Back";
        
    }

    void Update()
    {
        if (m_minilaser && m_lastPart)
        {
            // A part that has died is forgotten, which stops further attacks on it.
            if (m_lastPart.GetComponent<RagdollPart>().isDead) {
                m_lastPart = null;
                return;
            }

            if (m_needAttack)
            {
                if (m_minilaser.GetState() == GameState.ATTACK)
                {
                    m_minilaser.ForceAttack(m_lastPart.GetComponent<RagdollPart>(), 0);
                    m_minilaser.ChangeState(GameState.IDLE);

                    Achievement101.Progress(gameObject);


                }
            }
        }

    }

    void OnTriggerEnter2D(Collider2D _collision)
    {

        // Contacts count only while the laser is attacking; the latest part to enter replaces the
        // previous one.
        if (_collision.gameObject.tag == "Player" && m_minilaser.GetState() == GameState.ATTACK)
        {
            m_needAttack = true;
            m_lastPart = _collision.gameObject;
        }
    }

    void OnTriggerExit2D(Collider2D _collision)
    {
        // Any Player collider leaving clears the flag, even if another part is still inside.
        if (_collision.gameObject.tag == "Player")
        {
            m_needAttack = false;
        }
    }


    public void SetLaser(MiniLaser laser)
    {
        m_minilaser = laser;
    }

    public float GetDamage()
    {
        return m_minilaser.GetDamage();

    }



}
