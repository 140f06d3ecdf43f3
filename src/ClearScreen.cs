/*
 * Plays a screen-wipe transition and performs a chosen clear or load action behind it. Clear
 * stores the action code and turns on the clear camera. Update waits one frame, then hides that
 * camera, shows the plane and line, runs the action through PlacementGrid, Game and GameSave, and
 * restarts the progress. Progress then moves the line across and drives the plane offset. Once it
 * passes 1, Stop hides everything, may spawn a new ragdoll, and shows the clear button again after
 * clear and load actions.
 */
using UnityEngine;

public class ClearScreen : MonoBehaviour
{
    private float m_progress;
    /// <summary>
    /// Decides whether Stop spawns a new ragdoll. Each action sets it.
    /// </summary>
    private bool m_needRagdoll = true;
    private float m_speed = 1.5f;
    private GameObject m_line;
    private GameObject m_plane;
    private GameObject m_camera;
    /// <summary>
    /// Two-frame handshake. Clear sets m_needScreen, the first Update ends by setting m_screenMade,
    /// and the action runs on the second Update. The clear camera is therefore active for at least
    /// one full frame before the plane replaces it.
    /// </summary>
    private bool m_screenMade = false;
    private bool m_needScreen = false;
    private bool m_inClear = false;

    private ClearPlane m_clearPlane;

    /// <summary>
    /// Holds one of the constants below. It is 0 until the first Clear, which matches no case.
    /// </summary>
    private int m_doAfterClear;

    public const int CLEAR_ALL                = 1;
    public const int CLEAR_FLOOR              = 2;
    public const int CLEAR_ROOF               = 3;
    public const int CLEAR_CENTER             = 4;
    public const int CLEAR_WALLS              = 5;
    public const int NEW_RAGDOLL              = 6;
    public const int LOAD_SANDBOX             = 7;
    public const int LOAD_GAME                = 8;
    public const int CLEAR_LOAD_GAME          = 9;
    public const int CLEAR_LOAD_SANDBOX       = 10;
    

    private Game m_game;
    private PlacementGrid m_grid;

    // Use this for initialization
    void Start()
    {
        m_line = transform.Find("clear_line").gameObject;
        m_plane = transform.Find("ClearPlane").gameObject;
        m_camera = transform.Find("Clear Camera").gameObject;

        m_game = GameObject.Find("Game").GetComponent<Game>();
        m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
        m_clearPlane = m_plane.GetComponent<ClearPlane>();
        
        DontDestroyOnLoad(gameObject);

        // Hides the plane, camera and line at startup without spawning a ragdoll. With
        // m_doAfterClear still 0, the clear button is left alone.
        Stop(false);
    }

    // Update is called once per frame
    void Update()
    {
        // BORDER is half the line's travel: progress 0 puts the line at x = -9.6, 0.5 at 0 and 1
        // at 9.6.
        const float BORDER = 9.6f;
        if (m_inClear)
        {
            if (m_needScreen && m_screenMade)
            {
                m_camera.SetActive(false);
                m_plane.SetActive(true);
                m_line.SetActive(true);
                
                switch (m_doAfterClear)
                {
                    case LOAD_GAME:         
                        // The sandbox layout is saved before the grid is cleared. The game weapons
                        // are then rebuilt inside the in-load-game flag.
                        m_grid._SaveSandboxObjects();              
                        m_game.AfterClearScreen(LOAD_GAME);
                        // The sandbox weapons are cleared in sandbox mode, so they refund nothing.
                        Game.SetInSandbox(true);
                        m_grid.DoCLearAll();
                        Game.SetInSandbox(false);
                        m_needRagdoll = true;
                        GameSave.SetInLoadGame(true);

                        GameSave.CreateGameWeapons( );

                        GameSave.SetInLoadGame(false);
                       
                        break;
                    
                    case LOAD_SANDBOX:
                        // Mirrors LOAD_GAME the other way round: save the game objects, clear
                        // without the sandbox flag, then rebuild the sandbox weapons.
                        m_grid._SaveObjects();
                        m_game.AfterClearScreen(LOAD_SANDBOX);
                        m_grid.DoCLearAll();
                        m_needRagdoll = true;
                        GameSave.SetInLoadGame(true);

                        GameSave.CreateSandboxWeapons( );
                       

                        GameSave.SetInLoadGame(false);

                        break;
                    
                    // The CLEAR_LOAD variants do the same swaps but skip Game.AfterClearScreen and
                    // request no new ragdoll.
                    case CLEAR_LOAD_GAME:
                        m_grid._SaveSandboxObjects();

                        Game.SetInSandbox(true);
                        m_grid.DoCLearAll();
                        Game.SetInSandbox(false);

                        GameSave.SetInLoadGame(true);
                        GameSave.CreateGameWeapons( );
                        GameSave.SetInLoadGame(false);

                        m_needRagdoll = false;
                        break;
                    
                    case CLEAR_LOAD_SANDBOX:
                        m_grid._SaveObjects();
                        m_grid.DoCLearAll();

                        GameSave.SetInLoadGame(true);
                        GameSave.CreateSandboxWeapons( );
                        GameSave.SetInLoadGame(false);

                        m_needRagdoll = false;
                        break;
                    
                    case NEW_RAGDOLL:
                        // This is the only action that passes -1 to AfterClearScreen and leaves
                        // the grid untouched.
                        m_game.AfterClearScreen(-1);
                        m_needRagdoll = true;
                        break;
            
                    case CLEAR_ALL: 
                        m_grid.DoCLearAll();
                        m_needRagdoll = false;
                        break;
                    
                    case CLEAR_WALLS: 
                        m_grid.DoClearWalls();
                        m_needRagdoll = false;
                        break;
            
                    case CLEAR_CENTER: 
                        m_grid.DoClearCenter();
                        m_needRagdoll = false;
                        break;
            
                    case CLEAR_FLOOR: 
                        m_grid.DoClearFloor();
                        m_needRagdoll = false;
                        break;
            
                    case CLEAR_ROOF:
                        m_grid.DoClearCeiling();
                        m_needRagdoll = false;
                        break;
                }

                // Progress restarts so the visible wipe begins at the left edge after the action.
                // Progress from the waiting frame is discarded.
                m_progress = 0;
                m_needScreen = false;
                m_screenMade = false;
            }

            if (m_inClear)
            {
                // At speed 1.5 the sweep from 0 to 1 takes about 0.67 s of game time.
                m_progress += Time.deltaTime * m_speed;
                
                m_line.transform.localPosition = new Vector3(-BORDER + BORDER*2*m_progress, m_line.transform.localPosition.y, m_line.transform.localPosition.z);
                
                m_clearPlane.SetOffset(m_progress);
                
                if (m_progress > 1)
                {
                    // Stop clears m_inClear, so Update stays idle until the next Clear.
                    Stop(m_needRagdoll);
                }

            }

            if (m_needScreen)
            {
                // Marks the waiting frame as done, so the action runs on the next Update.
                m_screenMade = true;
            }
        }
    }

    public void Clear(int doAfterClear)
    {
        // Calling Clear during a wipe restarts it with the new code. A previous action that had
        // not yet run is dropped.
        m_doAfterClear = doAfterClear;
        m_progress = 0;
        m_inClear = true;
        m_needScreen = true;
        m_camera.SetActive(true);
        GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI().HideClearButton();

        UISounds.CleanScreen();
    }

    private void Stop(bool newRagdoll = true)
    {
        m_inClear = false;
        m_plane.SetActive(false);
        m_camera.SetActive(false);
        // Resets the culling mask so a fatality mode set through GetClearCam does not carry into
        // the next wipe.
        m_camera.GetComponent<ClearCamera>().NormalMode();
        m_line.SetActive(false);


        
        if (newRagdoll)
        {
            m_game.NewRagdoll();
        }
        
        // Only NEW_RAGDOLL and the initial 0 leave the clear button hidden after Clear hid it.
        if (m_doAfterClear == CLEAR_ALL     || m_doAfterClear == CLEAR_CENTER        ||
            m_doAfterClear == CLEAR_FLOOR   || m_doAfterClear == CLEAR_ROOF          ||
            m_doAfterClear == CLEAR_WALLS   || m_doAfterClear == LOAD_GAME           ||
            m_doAfterClear == CLEAR_LOAD_GAME || m_doAfterClear == LOAD_SANDBOX      ||
            m_doAfterClear == CLEAR_LOAD_SANDBOX )
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI().ShowClearButton();
        }
    }

    public ClearCamera GetClearCam()
    {
        // The lazy lookup lets callers reach the clear camera before Start has run.
        if (!m_camera)
        {
            m_camera = transform.Find("Clear Camera").gameObject;
        }
        return m_camera.GetComponent<ClearCamera>();
    }
}
