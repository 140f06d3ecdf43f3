/*
 * Drives a background door's animator and the ragdoll number shown on it. Open fires the open
 * trigger, shows the number taken from Game and plays a sound. Close fires the close trigger and
 * clears the ragdoll-created flag. CreateRagdoll, StartGameNow and ShowStartGameButton are public
 * hooks that forward to Game or the building GUI.
 */
using UnityEngine;

public class BackgroundDoor : MonoBehaviour
{
    private Animator m_anim;
    /// <summary>
    /// Guards CreateRagdoll so a door asks Game for one ragdoll per opening. Close resets it, so
    /// the next opening can request another.
    /// </summary>
    private bool m_ragdollCreated = false;
    private RagdollNumber m_ragdollNumber;
    private Game m_game;
    private static int COUNT = 0;

    // Use this for initialization
    void Start()
    {
        BackgroundDoor.COUNT++;
        m_anim = gameObject.GetComponent<Animator>();
        // Each Find step returns null if a child is missing, and the next call on it then throws.
        m_ragdollNumber = transform.Find("body").Find("GameObject (11)").Find("number").GetComponent<RagdollNumber>();
        m_ragdollNumber.UpdateLayer("Back", 4);
        m_game = GameObject.Find("Game").GetComponent<Game>();
    }

    public void PushRagdoll()
    {
    }

    public void Open()
    {
        m_anim = gameObject.GetComponent<Animator>();
        m_anim.SetTrigger("need_open");
        m_ragdollNumber.UpdateNumber(m_game.GetRagdollNumber());
        UISounds.OpenRagdollDoor();
    }

    public void Close()
    {
        m_anim.SetTrigger("need_close");
        m_ragdollCreated = false;
        UISounds.CloseRagdollDoor();
    }

    public void StartGameNow()
    {
        GameObject.Find("Game").GetComponent<Game>().StartAllWeapons();
    }

    public void ShowStartGameButton()
    {
        if (GameSave.GetTutorialProgress() >= 7)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI().ShowStartGame();
        }
    }

    public void CreateRagdoll()
    {
        if (m_ragdollCreated == false)
        {
            m_ragdollCreated = true;
            GameObject.Find("Game").GetComponent<Game>().CreateRagdoll();
        }
    }
}
