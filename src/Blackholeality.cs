/*
 * Runs a black-hole finishing effect on the current ragdoll. On start it moves to the ragdoll,
 * holds the torso, pelvis and head in place without gravity, and plays the intro and idle sounds.
 * StartTear and EndTear are called from outside, for example by the animation-event relay on a
 * child, which forwards both. StartTear stops the spin. EndTear breaks the ragdoll apart, flings
 * the three parts, briefly slows game time, shows the text prefab and spawns blood.
 */
using UnityEngine;

public class Blackholeality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;
    private Ragdoll m_ragdoll;

    private RagdollPart m_body0;
    private RagdollPart m_body1;
    private RagdollPart m_body2;

    protected AudioSource _audioSource;

    private DecalManager m_bloodManager;

    const bool DOTA_VERSION_SOUNDS = true;

    // Use this for initialization
    void Start()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();

        transform.position = m_ragdoll.GetPos();
        
        m_body0 = m_ragdoll.GetPartByType(RagdollPartType.TORSO);
        m_body1 = m_ragdoll.GetPartByType(RagdollPartType.PELVIS);
        m_body2 = m_ragdoll.GetPartByType(RagdollPartType.HEAD);

        // Zeroing velocity and gravity keeps the three parts hanging where the effect appears.
        // Angular drag 2 slows their spin until StartTear zeroes it.
        m_body0.rigidbody.velocity = Vector2.zero;
        m_body1.rigidbody.velocity = Vector2.zero;
        m_body2.rigidbody.velocity = Vector2.zero;
        m_body0.rigidbody.gravityScale = 0;
        m_body1.rigidbody.gravityScale = 0;
        m_body2.rigidbody.gravityScale = 0;
        m_body0.rigidbody.angularDrag = 2;
        m_body1.rigidbody.angularDrag = 2;
        m_body2.rigidbody.angularDrag = 2;

        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();

        _audioSource = gameObject.GetComponent<AudioSource>();

        FatalitySound.PlayFatalitySound( FatalitySoundType.BLACKHOLE_DOTA, null, 0.5f, true );
        FatalitySound.SetIdleSound( _audioSource, FatalitySoundType.BLACKHOLEALITY_IDLE, 0.5f, false );
    }

    public void StartTear()
    {
        m_body0.rigidbody.angularVelocity = 0;
        m_body1.rigidbody.angularVelocity = 0;
        m_body2.rigidbody.angularVelocity = 0;

        FatalitySound.PlayFatalitySound( FatalitySoundType.BLACKHOLEALITY_FLESH, m_ragdoll.audioSourceMain, 1.0f, true );
    }

    public void EndTear()
    {
        // The ragdoll is broken apart before the impulses so each part flies off on its own: torso
        // to the left, head to the right, pelvis to the right at half strength. Gravity is then
        // restored so they fall.
        m_ragdoll.BreakApart();

        m_body0.rigidbody.AddForce(new Vector2(-1, 0), ForceMode2D.Impulse);
        m_body1.rigidbody.AddForce(new Vector2(0.5f, 0), ForceMode2D.Impulse);
        m_body2.rigidbody.AddForce(new Vector2(1, 0), ForceMode2D.Impulse);

        m_body0.rigidbody.gravityScale = 1;
        m_body1.rigidbody.gravityScale = 1;
        m_body2.rigidbody.gravityScale = 1;

        // Slow motion at 0.3 lasts for a 0.2 s WaitForSeconds, after which ResetTime sets the
        // speed back.
        GameObject.Find( "Game" ).GetComponent<Game>().m_timeSpeed = 0.3f;
        StartCoroutine( ResetTime( ) );

        CreatText();

        for( var i = 0; i < 10; i++ )
        {
            SpawnBlood( );
        }
    }

    System.Collections.IEnumerator ResetTime()
    {
        yield return new WaitForSeconds(0.2f);
        // Restores the speed to 1, not to whatever value it held before EndTear.
        GameObject.Find( "Game" ).GetComponent<Game>().m_timeSpeed = 1;
    }

    private void CreatText()
    {
        var _text = Instantiate(m_text);
        _text.transform.position = Vector3.zero;

        StartCoroutine(PlayTextShowSound());
    }

    private System.Collections.IEnumerator PlayTextShowSound()
    {
        // The text sound lags the text's appearance by 1.2 s.
        yield return new WaitForSeconds(1.2f);

        FatalitySound.PlayFatalitySound( FatalitySoundType.BLACKHOLEALITY_TEXT, null, 1.0f, true );
    }

    private void SpawnBlood()
    {
        // Random.Range with int arguments excludes the max, so this yields 1..99. Values 51..99
        // (49 of 99) tilt the blood upward and 1..50 tilt it downward, so downward is slightly
        // more likely.
        int rndOrientatetion = Random.Range(1, 100);

        Vector3 orientatetion = new Vector3(-1, 0, 0);
        if (rndOrientatetion > 50)
            orientatetion.y = 0.5f;
        else
            orientatetion.y = -0.5f;

        // Blood starts at the ragdoll's position, jittered by up to 0.2 on x and y.
        Vector3 spawnPos = new Vector3();
        spawnPos += m_ragdoll.GetPos();
        spawnPos.x += Random.Range( -0.2f, 0.2f );
        spawnPos.y += Random.Range( -0.2f, 0.2f );

        m_bloodManager.SpawnAllBlood(spawnPos, orientatetion, 1, false,true);
    }
}
