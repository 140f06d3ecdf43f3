/*
 * Plays an intro cartoon with a full-screen hit block on the Canvas. Sound_1 to Sound_7 are hooks
 * that each play one cartoon sound. Once CanBeSkipedNow has run, a left click ends it early. End
 * either returns to menu music when skipping is allowed, or starts the game through the main menu
 * GUI when it is not. End then removes the cartoon audio source, the hit block and itself.
 */
using UnityEngine;

public class Cartoon : MonoBehaviour
{
    private bool m_canSkip;
    public GameObject m_cartoonHitBlockPrefab;
    private GameObject m_hitBlock;

	// Use this for initialization
	void Start ()
    {
        m_hitBlock = Instantiate(m_cartoonHitBlockPrefab, GameObject.Find("Canvas").transform);
        transform.localPosition = new Vector3(0, 0, 3);
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Clicks are ignored until CanBeSkipedNow sets the flag.
	    if ( m_canSkip && Input.GetMouseButtonDown(0) )
        {
            End();
        }
	}

    public void Sound_1() { UISounds.Cartoon_1(); }

    public void Sound_2()
    {
        UISounds.Cartoon_2();
    }

    public void Sound_3()
    {
        UISounds.Cartoon_3();
    }
    
    public void Sound_4()
    {
        UISounds.Cartoon_4();
    }

    public void Sound_5()
    {
        UISounds.Cartoon_5();
    }

    public void Sound_6()
    {
        UISounds.Cartoon_6();
    }

    public void Sound_7()
    {
        UISounds.Cartoon_7();
    }

    public void End()
    {
        if (m_canSkip)
        {
            MusicController.PlayMenuMusic();
        }
        else
        {
            GameObject.Find( "Canvas" ).GetComponent<MainMenuGUI>().StartGameNow();
        }

        UISounds.RemoveCartoonAudioSource();
        Destroy(m_hitBlock);
        Destroy(gameObject);
    }

    public void CanBeSkipedNow()
    {
        m_canSkip = true;
    }
}
