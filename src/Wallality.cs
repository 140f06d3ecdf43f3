/*
 * Plays the wall fatality. Create takes the wall that was hit, finds the ragdoll through Game, and
 * places and orients a sign. A placed block is moved to the "fatality" layer and restored to
 * "Default" when this object is destroyed; the sign's trigger depends on which side of the block
 * the ragdoll is on. Other walls are classified by position thresholds, which also enable the
 * matching wall art. Time is slowed through Game.m_timeSpeed and restored after a delay, and the
 * text is then created.
 */
using UnityEngine;
using System.Collections;

public class Wallality : MonoBehaviour 
{
    #region Serialize Fields
    [SerializeField]
    private GameObject m_text;
    #endregion
    #region Private fields
    //stack objects
    private GameObject m_sign;
    private GameObject m_block;
    private Ragdoll m_ragdoll;
    private Animator m_signAnimator;
    protected AudioSource _audioSource;
    #endregion

    #region Monobehaviour Callbacks
    void Start()
    {
        transform.position = Vector3.zero;

        _audioSource = gameObject.GetComponent<AudioSource>();
    }

    void OnDestroy()
    {
        // m_block is set only for block walls, and Unity's null check also skips a block that has
        // already been destroyed.
        if (m_block)
        {
            ChangeLayer(m_block, "Default");
        }
    }
    #endregion

    #region Start
    public void Create(GameObject _wall)
    {
        m_sign = transform.Find("wallality_sign").gameObject;
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        m_signAnimator = m_sign.transform.Find("wallality_sign_animation").gameObject.GetComponent<Animator>();
        Vector3 signPos = m_ragdoll.GetPos();

        // Matches objects instantiated from a prefab named block, which Unity names with the
        // "(Clone)" suffix.
        if (_wall.gameObject.name == "block(Clone)")
        {
            m_block = _wall;
            ChangeLayer(_wall, "fatality");

            BoxCollider2D blockCollider = m_block.GetComponent<BoxCollider2D>();
            // The side checks are independent, so a ragdoll diagonal to the block fires two
            // triggers. Being right of the block also mirrors the sign with an x scale of -1.
            if (m_ragdoll.GetPos().x > blockCollider.bounds.max.x)
            {
                m_signAnimator.SetTrigger("right");
                m_sign.transform.localScale = new Vector3(-1, 1, 1);
            }
            if (m_ragdoll.GetPos().x < blockCollider.bounds.min.x)
            {
                m_signAnimator.SetTrigger("right");
            }
            if (m_ragdoll.GetPos().y > blockCollider.bounds.max.y)
            {
                m_signAnimator.SetTrigger("bottom");
            }
            if (m_ragdoll.GetPos().y < blockCollider.bounds.min.y)
            {
                m_signAnimator.SetTrigger("top");
            }
            // The sign sits half a unit right of and below the block's position.
            m_sign.transform.position = new Vector3(m_block.transform.position.x + 0.5f, m_block.transform.position.y - 0.5f, 0);
        }
        else
        {
            // A wall at x ≥ 9 counts as right, x ≤ -9 as left, y ≥ 4 as top and y ≤ -4 as bottom.
            // The sign is moved 1.5 units inward from the wall; for example, a wall at x = 9.5
            // puts the sign at x = 8. A corner can meet two of these tests.
            if (_wall.transform.position.x >= 9)
            {
                transform.Find("wall_right").gameObject.SetActive(true);
                m_signAnimator.SetTrigger("right");
                signPos.x = _wall.transform.position.x - 1.5f;
            }

            if (_wall.transform.position.x <= -9)
            {
                transform.Find("wall_left").gameObject.SetActive(true);
                m_signAnimator.SetTrigger("right");
                m_sign.transform.localScale = new Vector3(-1, 1, 1);
                signPos.x = _wall.transform.position.x + 1.5f;
            }

            if (_wall.transform.position.y >= 4)
            {
                transform.Find("wall_top").gameObject.SetActive(true);
                m_signAnimator.SetTrigger("top");
                signPos.y = _wall.transform.position.y - 1.5f;
            }

            if (_wall.transform.position.y <= -4)
            {
                transform.Find("wall_bot").gameObject.SetActive(true);
                m_signAnimator.SetTrigger("bottom");
                signPos.y = _wall.transform.position.y + 1.5f;
            }
            m_sign.transform.localPosition = signPos;
        }

        // Game.Update copies this into Time.timeScale on the next frame.
        GameObject.Find("Game").GetComponent<Game>().m_timeSpeed = 0.3f;
        StartCoroutine(ResetTimeSpeed());

        FatalitySound.PlayFatalitySound(FatalitySoundType.WALLALITY_SHOW, _audioSource, 1);
    }

    /// <summary>
    /// Recurses so that the whole hierarchy under the object gets the layer.
    /// </summary>
    void ChangeLayer(GameObject _parent, string _layer)
    {
        _parent.layer = LayerMask.NameToLayer(_layer);
        for (int i = 0; i < _parent.transform.childCount; i++)
        {
            ChangeLayer(_parent.transform.GetChild(i).gameObject, _layer);
        }
    }
    IEnumerator ResetTimeSpeed()
    {
        // WaitForSeconds uses scaled time, so at a 0.3 time scale this wait lasts about 1 real
        // second before speed returns to normal and the text appears.
        yield return new WaitForSeconds(0.3f);
        GameObject.Find("Game").GetComponent<Game>().m_timeSpeed = 1;
        CreateText();
    }

    void CreateText()
    {
        GameObject text = Instantiate(m_text);
        text.transform.position = Vector3.zero;

        FatalitySound.PlayFatalitySound(FatalitySoundType.WALLALITY_TEXT, null, 1);
    }
    #endregion
}
