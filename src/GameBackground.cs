/*
 * Controls the game background: it switches between the normal and black scene holders and opens
 * or closes the door, with children found by path in Start. Game calls OpenDoors and CloseDoors.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour 
{
    #region Private fields
    //holders
    GameObject m_black;
    GameObject m_normal;

    // normalScene components
    SpriteRenderer m_bg;
    BackgroundDoor m_door;
    #endregion

    #region Monobehaviour Callbacks
    void Start()
    {
        m_normal = transform.Find ("scene").gameObject;
        m_black = transform.Find("black_scene").gameObject;
        m_door = transform.Find("door").Find("holder").Find("border").GetComponent<BackgroundDoor>();
        m_bg = transform.Find("scene").GetComponent<SpriteRenderer>();

        // Keeps the background alive through the scene loads that Game performs, since Game holds
        // a reference to it.
        DontDestroyOnLoad(this);

        ShowNormal();
    }
    void Update()
    {
    }
    #endregion

    #region Methods
    public void ShowBlack()
    {
        m_black.SetActive(true);
        m_normal.SetActive(false);
    }

    public void ShowNormal()
    {
        m_black.SetActive(false);
        m_normal.SetActive(true);
    }

    public void OpenDoors()
    {
        m_door.Open();
    }

    public void CloseDoors()
    {
        m_door.Close();
    }

    public void PutOnBot()
    {

    }
    #endregion
}
