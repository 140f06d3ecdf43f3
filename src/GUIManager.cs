/*
 * Controls the panels under the Canvas: Init caches them by child name, finds the camera,
 * achievements progress and placement grid by scene name, sets the starting layout and keeps the
 * object across scene loads. Show and Hide methods toggle single panels, while ShowGUI switches
 * between building and in-game layouts. The damage panel's show and hide move the saved tutorial
 * progress from 5 to 6 and from 6 to 7, and SetTutorialStage2 turns a stage number into which
 * tutorial hint is visible. UpdateWeaponPricePos converts a world position into the price label's
 * local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    [HideInInspector]
    private GameObject m_buildingGUI;
    [HideInInspector]
    private GameObject m_ingameGUI;
    [HideInInspector]
    private GameObject m_damageGUI;
    [HideInInspector]
    private GameObject m_runesGUI;
    [HideInInspector]
    private GameObject m_upgradesGUI;
    [HideInInspector]
    private GameObject m_healthGUI;
    [HideInInspector]
    private BaseGUI m_baseGUI;
    [HideInInspector]
    private GameObject m_grid1;
    [HideInInspector]
    private GameObject m_grid2;
    [HideInInspector]
    private GameObject m_grid3;
    [HideInInspector]
    private GameObject m_grid4;
    [HideInInspector]
    private GameObject m_bSelectRotation;
    [HideInInspector]
    private GameObject m_upgradesButton;
    [HideInInspector]
    private GameObject m_doors;
    [HideInInspector]
    private GameObject m_tutorial;
    [HideInInspector]
    private GameObject m_weaponPrice;
    [HideInInspector]
    private Animator m_sandboxOpen;
    [HideInInspector]
    public GameObject m_tutorialPrefab;
    [HideInInspector]
    private Combo m_combo;
    [HideInInspector]
    private Camera m_cam;
    [HideInInspector]
    private TotalAchievementsProgress m_achievementsProgress;
    
    private GameObject m_speedGameGUI;
    private PlacementGrid m_grid;
    
    public const int BUILDING_GUI = 1;
    public const int INGAME_GUI = 2;
   

    /// <summary>
    /// Must run before any other member, since every cached panel field is null until it does.
    /// </summary>
    public void Init()
    {
        m_buildingGUI = transform.Find("BuildingGUI").gameObject;
        m_ingameGUI = transform.Find("IngameGUI").gameObject;
        m_damageGUI = transform.Find("DamageGUI").gameObject;
        m_runesGUI = transform.Find("RunesGUI").gameObject;
        m_baseGUI = transform.Find("BaseGUI").GetComponent<BaseGUI>();
        m_healthGUI = transform.Find("HealthGUI").gameObject;

        m_upgradesGUI = transform.Find("UpgradesGUI").gameObject;
        m_upgradesButton = transform.Find("BaseGUI").Find("upgrades").gameObject;

        m_doors = transform.Find("doors").gameObject;
        m_speedGameGUI = transform.Find("SpeedGameGUI").gameObject;

        m_combo = transform.Find("combo").GetComponent<Combo>();

        m_weaponPrice = transform.Find("weapon_price").gameObject;
        m_cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        m_achievementsProgress = GameObject.Find("TotalAchievementsProgress").GetComponent<TotalAchievementsProgress>();
        
        m_grid1 = transform.Find("grid1").gameObject;
        m_grid2 = transform.Find("grid2").gameObject;
        m_grid3 = transform.Find("grid3").gameObject;
        m_grid4 = transform.Find("grid4").gameObject;

        m_sandboxOpen = transform.Find("sandbox_open").GetComponent<Animator>();

        m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

        m_damageGUI.SetActive(true);
        // Hiding with playSound false still runs the tutorial check, so saved progress 6 moves to
        // 7 when Init runs.
        HideDamageGUI(false);
        ShowGUI(GUIManager.BUILDING_GUI);
        DontDestroyOnLoad(this);

        m_doors.SetActive(true);

        m_upgradesGUI.GetComponent<UpgradesGUI>().Init();
        m_ingameGUI.GetComponent<IngameGUI>().Init();
    }

    /// <summary>
    /// At tutorial progress 5 opening this panel moves to stage 6, where SetTutorialStage2 hides
    /// every hint and the start button.
    /// </summary>
    public void ShowDamageGUI()
    {
        m_damageGUI.SetActive(true);

        if (GameSave.GetTutorialProgress() == 5)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(6);
            GameSave.SetTutorialProgress2(6);
        }
        UISounds.PlayGuiButton();
    }

    /// <summary>
    /// At progress 6 closing moves to stage 7, which shows hint "6".
    /// </summary>
    public void HideDamageGUI( bool playSound = true)
    {
        m_damageGUI.SetActive(false);

        if (GameSave.GetTutorialProgress() == 6)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(7);
            GameSave.SetTutorialProgress2(7);
        }
        if (playSound)
            UISounds.PlayGuiButton();
    }

    public void HideDamageGUISilent()
    {
        HideDamageGUI(false);
    }

    /// <summary>
    /// Show of upgrades or runes turns on the grid's ignore selection and the matching Hide turns
    /// it off, so the calls go in pairs; hiding upgrades also saves the game.
    /// </summary>
    public void ShowUpgradesGUI()
    {
        m_upgradesGUI.SetActive(true);
        m_grid.IgnoreSelection();
        UISounds.PlayGuiButton();
    }

    public void HideUpgradesGUI() 
    {
        m_upgradesGUI.SetActive(false);
        GameSave.Save();
        m_grid.StopIgnoreSelection();
        UISounds.PlayGuiButton();
    }

    public void ShowRunesGUI()
    {
        m_runesGUI.GetComponent<RunesGUI>().Show();
        m_grid.IgnoreSelection();
        UISounds.PlayGuiButton();
    }

    public void HideRunesGUI() 
    {
        m_runesGUI.GetComponent<RunesGUI>().Hide(false);
        m_grid.StopIgnoreSelection();
        UISounds.PlayGuiButton();
        

    }

    public void ShowSpeedGameGUI()
    {
        m_speedGameGUI.SetActive(true);
    }

    public void HideSpeedGameGUI() 
    {
        m_speedGameGUI.SetActive(false);
    }

    /// <summary>
    /// Hides both mode panels, the four grids and the tutorial first, then turns on what the chosen
    /// mode needs; any type other than BUILDING_GUI or INGAME_GUI leaves all of them hidden.
    /// </summary>
    public void ShowGUI(int type)
    {
        m_buildingGUI.SetActive(false);
        m_ingameGUI.SetActive(false);
        
        m_grid1.SetActive(false);
        m_grid2.SetActive(false);
        m_grid3.SetActive(false);
        m_grid4.SetActive(false);

        if (m_tutorial)
        {
            m_tutorial.SetActive(false);
        }
        switch (type)
        {
            case BUILDING_GUI:
                m_buildingGUI.SetActive(true);
                m_grid1.SetActive(true);
                m_grid2.SetActive(true);
                m_grid3.SetActive(true);
                m_grid4.SetActive(true);

                // The tutorial comes back only in building mode and stays hidden in-game.
                if (m_tutorial)
                {
                    m_tutorial.SetActive(true);
                }

                m_upgradesButton.SetActive(true);

                HideSpeedGameGUI();

                // The upgrades button blinks only when euros are above 0; in-game mode stops the
                // blink.
                if (PlayerMoney.GetEuros() > 0)
                    m_baseGUI.StartUpgradesBlink ();
                break;
                
            case INGAME_GUI:
                m_buildingGUI.GetComponent<BuildingGUI>().HideStartGame();
                m_ingameGUI.SetActive(true);
                m_ingameGUI.GetComponent<IngameGUI>().StopButtonBlink();
                m_upgradesButton.SetActive(false);
                
                m_baseGUI.StopUpgradesBlink ();
                ShowSpeedGameGUI();
                break;
                
        }


    }

    public void ResetAchievements ()
    {
        m_baseGUI.ResetAchievements ();
    }

    /// <summary>
    /// Resets the speed buttons through ReserButtons(true) before BaseGUI starts the game.
    /// </summary>
    public void StartGame()
    {

        m_speedGameGUI.GetComponent<SpeedGameGUI>().ReserButtons(true);

        m_baseGUI.StartGame();
    }

    public HealthGUI GetHealthGUI ()
    {
        return m_healthGUI.GetComponent<HealthGUI>();
    }

    public BuildingGUI GetBuildingGUI ()
    {
        return m_buildingGUI.GetComponent<BuildingGUI>();
    }

    public BaseGUI GetBaseGUI ()
    {
        return m_baseGUI.GetComponent<BaseGUI> ();
    }

    public UpgradesGUI GetUpgradesGUI ()
    {
        return m_upgradesGUI.GetComponent<UpgradesGUI>();
    }
    public IngameGUI GetIngameGUI ()
    {
        return m_ingameGUI.GetComponent<IngameGUI> ();
    }

    /// <summary>
    /// Instantiates the tutorial once under "tutorial_holder", with local scale set to 1, and
    /// applies the saved stage when setStage is true; later calls do nothing.
    /// </summary>
    public void CreateTutorial(bool setStage = true)
    {
        if (m_tutorial == null)
        {
            m_tutorial = Instantiate(m_tutorialPrefab, transform.Find("tutorial_holder").transform);
            m_tutorial.transform.localScale = new Vector3(1f, 1f, 1f);
            if(setStage)
                SetTutorialStage2 (GameSave.GetTutorialProgress ());
        }
    }

    public void UpdateDamageStats ()
    {
        m_damageGUI.GetComponent<DamageGUI>().UpdateStats ();
    }

    public void InitDamageStats ()
    {
        m_damageGUI.GetComponent<DamageGUI>().InitStats();
    }


    public void SetTutorialStage2(int stage)
    {
        // Passing false keeps CreateTutorial from applying the saved stage before the requested
        // one.
        if (m_tutorial == null)
            CreateTutorial(false);

        // Every call hides hints "1" to "6" and the start button; only stage 3 and the default
        // case show the start button again.
        m_tutorial.transform.Find("1").gameObject.SetActive(false);
        m_tutorial.transform.Find("2").gameObject.SetActive(false);
        m_tutorial.transform.Find("3").gameObject.SetActive(false);
        m_tutorial.transform.Find("4").gameObject.SetActive(false);
        m_tutorial.transform.Find("5").gameObject.SetActive(false);
        m_tutorial.transform.Find("6").gameObject.SetActive(false);
                
        GetBuildingGUI().HideStartGame();

        // Stage 0 shows "1"; 1 and 2 show "2" with its "selection" on or off; 3 to 5 show "3" to
        // "5"; 6 shows nothing; 7 shows "6".
        switch (stage)
        {
            case 0:
                m_tutorial.transform.Find("1").gameObject.SetActive(true);
                break;
            case 1:
                m_tutorial.transform.Find("2").gameObject.SetActive(true);
                m_tutorial.transform.Find("2").Find("selection").gameObject.SetActive(true);
                break;
            case 2:
                m_tutorial.transform.Find("2").gameObject.SetActive(true);
                m_tutorial.transform.Find("2").Find("selection").gameObject.SetActive(false);
                break;
            case 3:
                m_tutorial.transform.Find("3").gameObject.SetActive(true);
                GetBuildingGUI().ShowStartGame();
                break;
            case 4:
                m_tutorial.transform.Find("4").gameObject.SetActive(true);
                // Also reactivates the tutorial root, which ShowGUI turns off outside building
                // mode.
                m_tutorial.SetActive(true);
                break;
            case 5:
                m_tutorial.transform.Find("5").gameObject.SetActive(true);
                break;
            case 6:
                break;
            case 7:
                m_tutorial.transform.Find("6").gameObject.SetActive(true);
                break;
            // Any other stage, such as 8 or -1, counts as finished: the achievement opens once and
            // the start button shows.
            default:
                if (!GameSave.IsSteamAchievementOpened(GameSave.A_TUTORIAL_COMPLETED))
                    GameSave.OpenSteamAchievement(GameSave.A_TUTORIAL_COMPLETED);

                GetBuildingGUI().ShowStartGame();
                break;
        }


    }


    public void ShowSandboxOpen()
    {
        m_sandboxOpen.SetTrigger("show");
    }

    public void AddDamageStreak ( float dmg )
    {
        m_combo.UpdateDamage(dmg);
    }

    public TotalAchievementsProgress GetAchievementProgress ()
    {
        return m_achievementsProgress;
    }

    /// <summary>
    /// A price of 250 shows "$250".
    /// </summary>
    public void ShowWeaponPrice (int price)
    {
        m_weaponPrice.SetActive (true);
        m_weaponPrice.transform.Find ("Text").GetComponent<Text>().text = "$"+price;
    }

    public void HideWeaponPrice ()
    {
        m_weaponPrice.SetActive (false);
    }

    /// <summary>
    /// Applies the offset by flip and rotation, converts to screen space, divides by GAME_SCALE_X
    /// and subtracts fixed amounts before setting the label's local position.
    /// </summary>
    public void UpdateWeaponPricePos (Vector3 pos, Vector3 offset, float scaleX, float angle )
    {

        // With scaleX -1 and angle 270, x becomes pos.x - offset.x + offset.y and y becomes pos.y
        // - offset.x; angle 90 only adds offset.x to y, and other angles add nothing. The angle
        // tests compare floats exactly.
        if (scaleX < 0)
        {            
            pos.x -= offset.x ;
        }

        if (angle == 270f)
        {
            pos.x += offset.y;
            pos.y -= offset.x;

        }


        if (angle == 90f)
        {
            pos.y += offset.x;
        }

        Vector3 wp = m_cam.WorldToScreenPoint (pos);

        wp /= MainCamera.GAME_SCALE_X ;

        // Applied after the division, so these 40 units are in scaled screen units.
        if (angle == 270f)
         wp.y -= 40f;

        wp.x -= 960f + PlacementGrid.X_CHECK_POS_1 / MainCamera.GAME_SCALE_X;
        wp.y -= 540f + MainCamera.HALF_DELTA_Y;
        
        m_weaponPrice.transform.localPosition = wp;


    }
    
}
