/*
 * Plays the spring fatality. Init must run after SetSpring. It reads the spring's placement to
 * choose the push direction, its own rotation and position, and then pins the ragdoll's main body
 * in place. Freez frees the body one frame later with axis constraints and pushes it along the
 * direction every frame while m_needImpulse is set. Update polls the spring animation's end, and
 * BreakRagdoll then stops the pushing, releases the constraints, flings three parts and sprays
 * blood. The hit sound plays in Start, the destruction sound 0.3 s later, and the word with its
 * sound 1 s after Init.
 */
using UnityEngine;
using System.Collections;

public class Springality : MonoBehaviour 
{
    #region Serialize Field
    [SerializeField]
    private GameObject m_word;
    #endregion

    #region Private fields
    //stack objects
    private GameObject m_spring;
    private Rigidbody2D m_mainBody;
    private AttackEnded m_attackEnded;
    private Ragdoll m_ragdoll;
    private DecalManager m_bloodManager;
    private Vector2 m_direction = new Vector2(); 
    /// <summary>
    /// Each frame of pushing lowers this by 0.2 while it is above 0.3. Starting from 5, it reaches
    /// about 0.2 after 24 frames and then stays there.
    /// </summary>
    private float m_impulse = 5;
    private bool m_needImpulse = true;
    protected AudioSource _audioSource;
    #endregion

    #region Monobehaviour Callbacks
    void Start()
    {
        m_attackEnded = transform.Find("spring_holder").Find("spring_animation_holder").gameObject.GetComponent<AttackEnded>();
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();
        _audioSource = gameObject.GetComponent<AudioSource>();

        FatalitySound.PlayFatalitySound(FatalitySoundType.SPRINGALITY_HIT, _audioSource, 1);
        StartCoroutine(StartDestructionSound());
    }

    System.Collections.IEnumerator StartDestructionSound()
    {
        yield return new WaitForSeconds(0.3f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.SPRINGALITY_DESTRUCTION, _audioSource, 1);
    }
    #endregion

    #region Start
    public void SetSpring(GameObject _spring)
    {
        m_spring = _spring;
    }
    public void Init()
    {
        m_mainBody = GameObject.Find("Game").GetComponent<Game>().GetRagdoll().mainBody.gameObject.GetComponent<Rigidbody2D>();
        Vector3 pos = m_spring.transform.position;
        int rot = 0;
        Vector2 fixPos = new Vector2();
        // For a floor placement the push goes up and the sprite is rotated 90° and shifted one
        // unit right. The body takes the shifted x but keeps its own y. For example, a spring at
        // (3, -4) puts the sprite at (4, -4) and moves the body to x = 4.
        switch (m_spring.GetComponent<GridElement>().GetMyPlacement())
        {
            case GridElement.PLACEMENT_FLOOR:
                m_direction.Set(0, 1);
                transform.eulerAngles = new Vector3(0, 0, 90);
                pos.x++;
                rot = 90;
                fixPos.Set(pos.x, pos.y);
                fixPos.y = m_mainBody.position.y;
                break;
            case GridElement.PLACEMENT_CEILING:
                m_direction.Set(0, -1);
                transform.eulerAngles = new Vector3(0, 0, 270);
                pos.x--;
                rot = 90;
                fixPos.Set(pos.x, pos.y);
                fixPos.y = m_mainBody.position.y;
                break;
            // On walls the sprite is shifted down one unit and the body rotated 180°. The body
            // keeps its own x and takes the shifted y.
            case GridElement.PLACEMENT_L_WALL:
                m_direction.Set(1, 0);
                transform.eulerAngles = new Vector3(0, 0, 0);
                pos.y--;
                rot = 180;
                fixPos.Set(pos.x, pos.y);
                fixPos.x = m_mainBody.position.x;
                transform.Find("spring_holder").Find("spring_animation_holder").gameObject.GetComponent<Animator>().SetBool("onWalls", true);
                break;
            case GridElement.PLACEMENT_R_WALL:
                m_direction.Set(-1, 0);
                transform.eulerAngles = new Vector3(0, 0, 180);
                pos.y--;
                rot = 180;
                fixPos.Set(pos.x, pos.y);
                fixPos.x = m_mainBody.position.x;
                transform.Find("spring_holder").Find("spring_animation_holder").gameObject.GetComponent<Animator>().SetBool("onWalls", true);
                break;
        }
        transform.Find("spring_holder").Find("spring_animation_holder").gameObject.GetComponent<Animator>().SetTrigger("attack");
        transform.position = pos;
        // The body is made kinematic so that MovePosition and MoveRotation place it exactly; Freez
        // makes it dynamic again one frame later.
        m_mainBody.isKinematic = true;
        m_mainBody.MovePosition(fixPos);
        m_mainBody.MoveRotation(rot);

        StartCoroutine(Freez());
        StartCoroutine(CreateWord());
    }
    IEnumerator CreateWord()
    {
        yield return new WaitForSeconds(1);
        GameObject word = Instantiate(m_word);
        word.transform.position = Vector3.zero;

        FatalitySound.PlayFatalitySound(FatalitySoundType.SPRINGALITY_TEXT, null, 1);
    }
    IEnumerator Freez()
    {
        // Waiting one frame lets the kinematic move take effect before physics takes over.
        yield return null;
        m_mainBody.isKinematic = false;
        // Floor and ceiling springs freeze X, so pushes act only vertically; wall springs freeze Y
        // instead.
        if (m_spring.GetComponent<GridElement>().GetMyPlacement() == GridElement.PLACEMENT_FLOOR || m_spring.GetComponent<GridElement>().GetMyPlacement() == GridElement.PLACEMENT_CEILING)
        {
            m_mainBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
        }
        else
        {
            m_mainBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        }

        // This loop runs until BreakRagdoll clears m_needImpulse.
        while (m_needImpulse)
        {
            m_mainBody.AddForce(m_direction*m_impulse, ForceMode2D.Impulse);
            if (m_impulse > 0.3f)
                m_impulse -= 0.2f;
            yield return null;
        }
    }
    #endregion

    #region Update Logic
    void Update()
    {
        UpdateEndAttack();
    }

    void UpdateEndAttack()
    {
        // Resetting first means each animation end triggers only one break.
        if (m_attackEnded.IsEnded() == true)
        {
            m_attackEnded.Reset();
            BreakRagdoll();
        }
    }
    #endregion

    #region Methods
    void BreakRagdoll()
    {
        Ragdoll r = m_ragdoll;
        r.BreakApart();
        m_needImpulse = false;
        m_mainBody.constraints = RigidbodyConstraints2D.None;

        // The integer Random.Range(-1, 2) yields -1, 0 or 1. A (0, 0) direction normalizes to
        // zero, so that part gets no impulse. The strength is the integer 2 or 3.
        Vector2 dir = new Vector2(Random.Range(-1, 2), Random.Range(-1, 2));
        r.GetPartByType((int)RagdollsList.FRAME).SetImpuls(dir.normalized * Random.Range(2, 4));
        dir.Set(Random.Range(-1, 2), Random.Range(-1, 2));
        r.GetPartByType((int)RagdollsList.TYPE_1_TRIANGLE).SetImpuls(dir.normalized * Random.Range(2, 4));
        dir.Set(Random.Range(-1, 2), Random.Range(-1, 2));
        r.GetPartByType((int)RagdollsList.TYPE_2_TRIANGLE).SetImpuls(dir.normalized * Random.Range(2, 4));

        // Twenty blood spawns in all, each with particles.
        for (int i = 0; i < 10; i++)
        {
            SpawnBlood(true);
            SpawnBlood(true);
        }
    }

    void SpawnBlood(bool _withParticle)
    {
        // The integer Random.Range yields 1 to 99, so the spray tilts upward for 49 of the 99
        // values.
        int rand = Random.Range(1, 100);
        Vector3 dir = new Vector3(-1, 0, 0);
        if (rand > 50)
            dir.y = 0.5f;
        else
            dir.y = -0.5f;
        Vector3 p = new Vector3();

        p += m_ragdoll.GetPos();
        // Floor and ceiling placements scatter ±1 along x and 0 to 0.5 along y; wall placements
        // swap these axes.
        switch (m_spring.GetComponent<GridElement>().GetMyPlacement())
        {
            case GridElement.PLACEMENT_FLOOR:
                p.x += Random.Range(-1f, 1f);
                p.y += Random.Range(0, 0.5f);
                break;
            case GridElement.PLACEMENT_CEILING:
                p.x += Random.Range(-1f, 1f);
                p.y += Random.Range(0, 0.5f);
                break;
            case GridElement.PLACEMENT_L_WALL:
                p.x += Random.Range(0, 0.5f);
                p.y += Random.Range(-1f, 1f);
                break;
            case GridElement.PLACEMENT_R_WALL:
                p.x += Random.Range(0, 0.5f);
                p.y += Random.Range(-1f, 1f);
                break;
        }
        m_bloodManager.SpawnAllBlood(p, dir, 1, true, _withParticle);
    }
    #endregion
}
