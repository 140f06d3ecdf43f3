/*
 * Plays the spike fatality. Start finds the ragdoll by name, locks its frame's rotation and Y
 * position, places itself under the frame at y = -4.7, hinges the spike to the frame and starts
 * Attack. After 0.5 s, Attack spawns the blood prefab, triggers the spike animation and hides
 * three part sprites. It then starts the word (0.2 s later, with its sound), a burst of blood over
 * several frames and the flesh sound (0.12 s later).
 */
using UnityEngine;
using System.Collections;

public class Stakality : MonoBehaviour 
{
    [SerializeField]
    private GameObject m_blood;
    [SerializeField]
    private GameObject m_word;

    //stack objects
    private Ragdoll m_ragdoll;
    private RagdollPart m_mainBody;
    private Animator m_spikeAnimator;
    private DecalManager m_bloodManager;

    void Start()
    {
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();
        m_mainBody = m_ragdoll.GetPartByType((int)RagdollsList.FRAME);
        // With Y and rotation frozen, the frame can move only horizontally while it is hinged to
        // the spike.
        m_mainBody.rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        Vector3 pos = Vector3.zero;
        pos.x = m_mainBody.rigidbody.position.x;
        pos.y = -4.7f;
        transform.position = pos;

        // The connected body is set before the joint is enabled, so the joint starts attached to
        // the frame.
        transform.Find("spikality_spike").gameObject.GetComponent<HingeJoint2D>().connectedBody = m_mainBody.rigidbody;
        transform.Find("spikality_spike").gameObject.GetComponent<HingeJoint2D>().enabled = true;
        m_spikeAnimator = transform.Find("spikality_spike").gameObject.GetComponent<Animator>();
        StartCoroutine(Attack());

        FatalitySound.PlayFatalitySound(FatalitySoundType.STAKEALITY_SHOW, null, 1);
    }

    IEnumerator Attack()
    {
        yield return new WaitForSeconds(0.5f);

        GameObject blood = Instantiate(m_blood);
        blood.transform.position = m_mainBody.transform.position;

        m_spikeAnimator.SetTrigger("attack");

        ConnectBody();
        StartCoroutine(CreateWord());

        StartCoroutine(Boold());

        StartCoroutine(StartFleshSound());
    }

    IEnumerator StartFleshSound()
    {
        yield return new WaitForSeconds(0.12f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.STAKEALITY_FLESH, m_ragdoll.audioSourceMain, 1);
    }

    IEnumerator CreateWord()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject word = Instantiate(m_word);
        word.transform.position = Vector3.zero;

        FatalitySound.PlayFatalitySound(FatalitySoundType.STAKEALITY_TEXT, null, 1);
    }

    public void ConnectBody()
    {
        m_ragdoll.GetPartByType((int)RagdollsList.FRAME).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        m_ragdoll.GetPartByType((int)RagdollsList.TYPE_1_TRIANGLE).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        m_ragdoll.GetPartByType((int)RagdollsList.TYPE_2_TRIANGLE).gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    IEnumerator Boold()
    {
        int countBlood = 0;

        // Runs 11 times, once per frame, with countBlood going from 1 to 11. The 5 even counts
        // spawn 3 blood each with particles (15), and the 6 odd counts spawn 6 each without
        // particles (36).
        while (countBlood <= 10)
        {
            countBlood++;
            if (countBlood % 2 == 0)
            {
                SpawnBlood(true);
                SpawnBlood(true);
                SpawnBlood(true);
            }
            else
            {
                SpawnBlood(false);
                SpawnBlood(false);
                SpawnBlood(false);
                SpawnBlood(false);
                SpawnBlood(false);
                SpawnBlood(false);
            }
            yield return null;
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
        // Blood is scattered up to ±1 around the ragdoll on both axes.
        p.x += Random.Range(-1f, 1f);
        p.y += Random.Range(-1f, 1f);

        m_bloodManager.SpawnAllBlood(p, dir, 1, true, _withParticle);
    }
}
