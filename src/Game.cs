/*
 * A persistent controller that holds the global mode string, the current ragdoll and references to
 * the scene's managers, which Start looks up by object name. A round runs as follows:
 * CreateRagdoll spawns the ragdoll, StartGame drops it and closes the doors, StartAllWeapons
 * switches to play mode, and StopPlayWithMode begins a clear-screen transition that ends in
 * AfterClearScreen, which resets everything and saves the layout. The m_inStop flag is set by
 * StopPlayWithMode and cleared only by NewRagdoll. While it is set, StartGame, StartAllWeapons and
 * further stop calls do nothing. Update copies m_timeSpeed into Time.timeScale every frame, so
 * other scripts change game speed through that field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour 
{
    #region Define game st
    /// <summary>
    /// Static, so the mode is shared by every Game instance and survives scene loads. It starts in
    /// build mode and is compared by string against the constants below.
    /// </summary>
    private static string m_state = "build";

    /// <summary>
    /// The setter does no checking, so any string can be stored. Only an exact match with
    /// FATALITY_MODE makes IsFatalityNow return true.
    /// </summary>
    public static string state
    {
        get { return m_state; }
        set { m_state = value; }
    }
    
    public const string PLAY_MODE = "play";
    public const string BUILD_MODE = "build";
    public const string MENU_MODE = "menu";
    public const string FATALITY_MODE = "fatality";
    #endregion

    #region Serialize fields
    public GameObject ragdoll_prefab;
    #endregion

    #region Private fields
    private PlacementGrid p_grid;
    private GameObject m_ragdollObj;
    private Ragdoll m_ragdollScript;
    private GUIManager m_guiManager;
    private HealthGUI m_healthGUI;
    private DecalManager m_decalManager;
    private DamagesManager m_damagesManager;
    private WeaponsHideManager m_weaponsHideManager;
    private FatalityManager m_fatalityManager;
    private GameBackground m_background;
    private ClearScreen m_clearScreen;
    private TeleportManager m_teleportManager;
    private ZeroGEffect m_zeroGEffect;
    private MainMenuGUI m_mainMenu;
    /// <summary>
    /// Static flag read by AfterClearScreen when mode is -1, to choose between the sandbox save and
    /// the normal save.
    /// </summary>
    private static bool m_inSandbox = false;

    // step
    private int step;
    /// <summary>
    /// Together with step, this makes GameSave.Load run once, on the first Update rather than in
    /// Start.
    /// </summary>
    private bool m_inited = false;
    #endregion
    //time
    public float m_timeSpeed = 1.0f;

    //stop
    private bool m_inStop = false;
    /// <summary>
    /// Next id to hand out. It starts at 1 and is incremented after each CreateRagdoll, so
    /// GetRagdollNumber returns the count created plus one; for example, after two ragdolls it
    /// returns 3.
    /// </summary>
    int m_ragdollId = 1;
    MaskManager m_maskManager;
    /// <summary>
    /// Starts at NONE so that the first ChangeState(MENU) is not skipped by the equality check in
    /// ChangeState.
    /// </summary>
    static GAME_STATE m_gameState = GAME_STATE.NONE;

    int fixedStep = 0;

    [HideInInspector]
    public static bool needSinglePrint = false;

    private bool createdWep;
    #region Monobehaviour Callbacks
    void Start()
    {
        p_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
        m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
        m_guiManager.Init();
        m_healthGUI = m_guiManager.GetHealthGUI();
        m_decalManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        m_damagesManager = GameObject.Find("DamagesManager").GetComponent<DamagesManager>();
        m_fatalityManager = GameObject.Find("FatalityManager").GetComponent<FatalityManager>();
        m_background = GameObject.Find("GameBackground").GetComponent<GameBackground>();
        m_clearScreen = GameObject.Find("ClearScreen").GetComponent<ClearScreen>();
        m_weaponsHideManager = GameObject.Find("WeaponsHideManager").GetComponent<WeaponsHideManager>();
        m_teleportManager = GameObject.Find("Managers").GetComponent<TeleportManager>();
        m_zeroGEffect = GameObject.Find("ZeroGEffect").GetComponent<ZeroGEffect>();
        // Keeps this object and its cached manager references alive when LoadGameScene and
        // AfterClearScreen load scenes in Single mode.
        DontDestroyOnLoad(gameObject);
        m_maskManager = GameObject.Find("MaskManager").GetComponent<MaskManager>();
        m_mainMenu = GameObject.Find("Canvas").GetComponent<MainMenuGUI>();
        
        // Showing the main menu is deferred to the end of the first frame through
        // FirstChangeGameState.
        StartCoroutine(FirstChangeGameState());

        //Steam test
        if (SteamManager.Initialized)
        {
            Debug.Log(Steamworks.SteamFriends.GetPersonaName());
        }
    }
    #endregion

    #region Update Logic
    void Update()
    {
        step++;
        if (m_inited == false && step == 1)
        {
            m_inited = true;
            GameSave.Load();
        }
        // Reassigned every frame, so a direct write to Time.timeScale elsewhere is overwritten on
        // the next frame. Wallality slows time by setting m_timeSpeed to 0.3 and later back to 1,
        // and StopPlayWithMode also resets it to 1.
        Time.timeScale = m_timeSpeed;
    }
    void FixedUpdate()
    {
        // Every physics step sets the weapon print flag back to true.
        BaseWeapon.NEED_PRINT = true;

        fixedStep++;
    }
    #endregion
    #region Methods
    /// <summary>
    /// Spawns the ragdoll at (0, 1.8, 0). The health GUI receives the script before the ragdoll's
    /// own Init runs. The tutorial is shown while saved tutorial progress is below 8.
    /// </summary>
    public void CreateRagdoll()
    {
        m_ragdollObj = Instantiate(ragdoll_prefab, new Vector3(0, 1.8f, 0), Quaternion.identity);
        // Springality and Stakality find the ragdoll with GameObject.Find("ragdoll"), so this name
        // must stay as it is.
        m_ragdollObj.name = "ragdoll";

        m_ragdollScript = m_ragdollObj.GetComponent<Ragdoll>();
        
        m_healthGUI.Init(m_ragdollScript);

        m_ragdollScript.Init();

        m_ragdollScript.SetId(m_ragdollId);
        m_ragdollId++;

        if (GameSave.GetTutorialProgress() < 8)
        {
            m_guiManager.CreateTutorial(true);
        }
        //damages stats
        m_guiManager.InitDamageStats();
    }

    public int GetRagdollNumber()
    {
        return m_ragdollId;
    }
    /// <summary>
    /// Stops the health GUI and updates damage stats before destroying the object. The cleared
    /// references make GetRagdoll return null until the next CreateRagdoll.
    /// </summary>
    void DestroyRagdoll()
    {
        m_healthGUI.Stop();
        m_guiManager.UpdateDamageStats();
        m_ragdollScript = null;
        Destroy(m_ragdollObj);
        m_ragdollObj = null;
    }

    public Vector3 GetRagdollPos()
    {
        return m_ragdollScript.GetPos();
    }

    public Ragdoll GetRagdoll()
    {
        return m_ragdollScript;
    }

    #endregion

    #region Statements
    public void LoadGameScene()
    {
        m_guiManager.ShowGUI((int)GUIStates.IN_GAME);
        SceneManager.LoadScene("game_scene", LoadSceneMode.Single);
    }

    /// <summary>
    /// Ignored while a stop is pending. Otherwise it drops the ragdoll, closes the doors, tries to
    /// sell the selected weapon and blocks further selection before the in-game GUI starts.
    /// </summary>
    public void StartGame()
    {
        if (m_inStop)
            return;
        m_ragdollScript.Drop();
        m_background.CloseDoors();
        p_grid.TrySellSelectedWeapon();
        p_grid.IgnoreSelection();
        m_guiManager.StartGame();
        Achievement128.StartTest();

        UISounds.PlayGuiButton();
        MusicController.PlayGameMusic();
    }

    /// <summary>
    /// Switches the global state to play mode and then puts every placed weapon into play mode,
    /// unless a stop is pending.
    /// </summary>
    public void StartAllWeapons()
    {
        if (m_inStop != true)
        {
            p_grid.ResetSelection();
            state = PLAY_MODE;
            p_grid.AllWeaponsPlayMode();
            m_maskManager.GenerateMask();

            m_guiManager.GetIngameGUI().ShowStopButton();
        }
    }

    void CreateSomeWeapons()
    {
        Quaternion rot;
        rot = new Quaternion();
        rot.eulerAngles = new Vector3(0, 0, 90);
        p_grid.CreateObject(PlacementGrid.MINIGUN, rot, new Vector3(0, -4.5f, 0), false);
        p_grid.CreateObject(PlacementGrid.MINIGUN, rot, new Vector3(-1, -4.5f, 0), false);
        p_grid.CreateObject(PlacementGrid.CROSSBOW, rot, new Vector3(1, -4.5f, 0), false);
        p_grid.CreateObject(PlacementGrid.CROSSBOW, rot, new Vector3(-2, -4.5f, 0), false);

        rot.eulerAngles = new Vector3(0, 0, 0);
        p_grid.CreateObject(PlacementGrid.BLOCK, rot, new Vector3(-8, 3.6f, 0), false);
    }
    #endregion

    #region Stop
    public void StopPlay()
    {
        StopPlayWithMode((int)TransitionState.LOAD_NEW_SCENE);
    }
    /// <summary>
    /// The m_inStop guard makes repeated stop requests no-ops until NewRagdoll clears it. The mode
    /// is passed on to ClearScreen.Clear, and StopPlay uses LOAD_NEW_SCENE.
    /// </summary>
    public void StopPlayWithMode(int mode)
    {
        if (m_inStop)
        {
            return;
        }

        m_inStop = true;
        state = BUILD_MODE;
        // Restores normal speed in case a fatality had slowed time.
        m_timeSpeed = 1;
        m_clearScreen.Clear(mode);
        p_grid.StopIgnoreSelection();
        m_teleportManager.DestroyCube();

        FatalitySound.BuildingMode();

        UISounds.PlayGuiButton();
        SpeedGameGUI.ResetSpeed();
        MusicController.PlayMenuMusic();
    }

    /// <summary>
    /// Function called from ClearScreen script when clear done. Actually deal with load empty scene 
    /// </summary>
    public void AfterClearScreen(int mode = -1)
    {
        // Loads the empty scene and then tears down the round: rockets, GUI blink states, walls,
        // achievements, the ragdoll, blood, the fatality, the mask, hiders, the zero-G effect and
        // damages.
        SceneManager.LoadScene("empty_scene", LoadSceneMode.Single);

        GameObject.Find("Managers").GetComponent<RocketBulletManager>().Clear();

        m_guiManager.ShowGUI((int)GUIStates.FREE_MODE);

        m_guiManager.GetBuildingGUI().ShowExplosivesBlink(false);
        m_guiManager.GetBuildingGUI().ShowFiregunsBlink(false);
        m_guiManager.GetBuildingGUI().ShowMeleeWeaponsBlink(false);
        m_guiManager.GetBuildingGUI().ShowOtherWeaponsBlink(false);

        WallManager.Reset();
        m_guiManager.ResetAchievements();

        state = BUILD_MODE;
        p_grid.AllWeaponsBuildingMode();
        DestroyRagdoll();
        m_decalManager.DestroyAllBlood();
        m_fatalityManager.DestroyCurrFatality();

        m_maskManager.SetOn(false);
        m_weaponsHideManager.DestroyAllHiders();
        m_zeroGEffect.Stop();
        m_zeroGEffect.Clear();
        m_damagesManager.DestroyAllDamages();

        // Tutorial progress of 3 or 4 is advanced to 5 here. RoundEnd advances 3 to 4.
        if (GameSave.GetTutorialProgress() == 4 ||
            GameSave.GetTutorialProgress() == 3)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(5);
            GameSave.SetTutorialProgress2(5);
        }

        // The mode selects the save. LOAD_SAVE_1 uses the normal save, LOAD_SAVE_2 the sandbox
        // save, and -1 (the default) picks by m_inSandbox. Any other mode value saves nothing
        // here.
        if (mode == (int)TransitionState.LOAD_SAVE_1)
        {
            p_grid._SaveObjects();
        }
        else if (mode == (int)TransitionState.LOAD_SAVE_2)
        {
            p_grid._SaveSandboxObjects();
        }
        else if (mode == -1)
        {
            if (m_inSandbox)
            {
                p_grid._SaveSandboxObjects();
            }
            else
            {
                p_grid._SaveObjects();
            }
        }
    }
    #endregion

    /// <summary>
    /// Clears the stop flag so that StartGame and StartAllWeapons work again, then opens the doors.
    /// </summary>
    public void NewRagdoll()
    {
        m_inStop = false;
        m_background.OpenDoors();
    }

    /// <summary>
    /// Makes the start button blink and turns off the disco if one is placed; GetDisco returning
    /// null skips that step.
    /// </summary>
    public void RoundEnd()
    {
        m_guiManager.GetIngameGUI().StartButtonBlink();
        GameObject disco = p_grid.GetDisco();
        if (disco)
            disco.GetComponent<Disco>().TurnOff();
        if (GameSave.GetTutorialProgress() == 3)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(4);
            GameSave.SetTutorialProgress2(4);
        }
    }

    /// <summary>
    /// Both zero-G calls delegate to the current ragdoll, so a ragdoll must exist when they are
    /// called.
    /// </summary>
    public void ZeroG()
    {
        m_ragdollScript.ZeroG();
    }
    public void ReduceZeroG()
    {
        m_ragdollScript.ReduceZeroG();
    }



    #region Main Menu States
    /// <summary>
    /// Change State for game state. Main menu, game and prev. menu
    /// </summary>
    public IEnumerator FirstChangeGameState()
    {
        yield return new WaitForEndOfFrame();
        ChangeState(GAME_STATE.MENU);
    }
    /// <summary>
    /// Does nothing when the state is unchanged. Only GAME and MENU change menu visibility; any
    /// other value is only recorded.
    /// </summary>
    public void ChangeState(GAME_STATE _state)
    {
        if (m_gameState == _state)
        {
            return;
        }

        m_gameState = _state;
        switch (m_gameState)
        {
            case GAME_STATE.GAME:
                m_mainMenu.Hide();
                break;
            case GAME_STATE.MENU:
                m_mainMenu.Show();
                break;
        }
    }
    #endregion

    /// <summary>
    /// Checks is it fatality right now
    /// </summary>
    /// <returns> True if it is. </returns>
    static public bool IsFatalityNow()
    {
        if (state == FATALITY_MODE)
            return true;

        return false;
    }

    /// <summary>
    /// Sets the game to sandbox state
    /// </summary>
    public static void SetInSandbox(bool flag)
    {
        m_inSandbox = flag;
    }

    public static bool GetInSandbox()
    {
        return m_inSandbox;
    }
}
