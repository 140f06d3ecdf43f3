/*
 * Manages one placed item on the placement grid: it tracks a moving or idle state, colors a quad
 * to show whether the spot is valid, and shows or hides radius and selection child objects. On a
 * click it either picks the item up through PlacementGrid or places it and sets up any follow-on
 * part. It also swaps its BoxCollider2D between a square placement footprint and the original
 * collision size, and passes rune choices to a RuneIcon child. Start looks up child objects by
 * name and the scene objects PlacementGrid and BuildingGUI.
 */
using UnityEngine;

public class GridElement : MonoBehaviour
{
    private PlacementGrid p_grid;
    private SpriteRenderer m_sprite;
    private BoxCollider2D m_collider;
    private BaseWeapon m_weapon;
    private GameObject m_quad;
    private BuildingGUI m_buildingGUI;

    private bool drawQuad;
    private int m_weaponType;
    public int sizeX = 40;
    public int sizeY = 20;
    private Color green = new Color(0, 1.0f, 0, 0.5f);
    private Color red = new Color(1.0f, 0, 0, 0.5f);
    /// <summary>
    /// Same value as red, so MouseDown treats a blinking item like one that cannot be placed.
    /// </summary>
    private Color alreadyPlaced = new Color(1.0f, 0, 0, 0.5f);
    /// <summary>
    /// Distinct from the other colors so IsHighlightedForRune can test by color equality.
    /// </summary>
    private Color runeHighlight = new Color(1.0f, 0.92f, 0.16f, 0.5f);

    /// <summary>
    /// New items start out moving with the quad shown, until Init or SetState switches them to
    /// idle.
    /// </summary>
    private int m_state = BUILDING_MOVING;
    private int m_placementMode;
    private int m_placement = PLACEMENT_NONE;
    protected RuneIcon m_rune;

    private Vector2 m_realSize = new Vector2();
    private Vector2 m_realOffset = new Vector2();

    public const int BUILDING_MOVING = 1;
    public const int BUILDING_IDLE = 2;

    /// <summary>
    /// Stored through SetMyPlacement and saved as ObjectType.placementType by GameSave.SetObjects.
    /// </summary>
    public const int PLACEMENT_NONE = 0;
    public const int PLACEMENT_FLOOR = 1;
    public const int PLACEMENT_L_WALL = 2;
    public const int PLACEMENT_R_WALL = 3;
    public const int PLACEMENT_CEILING = 4;
    public const int PLACEMENT_CENTER = 5;
    public const int PLACEMENT_BLOCK_LEFT = 6;
    public const int PLACEMENT_BLOCK_RIGHT = 7;
    public const int PLACEMENT_BLOCK_TOP = 8;
    public const int PLACEMENT_BLOCK_BOTTOM = 9;

    protected GameObject m_radiusRenderer;
    protected GameObject m_selection;

    // Use this for initialization
    void Start()
    {
        // A missing quad child throws here; the radius, selection and rune children are optional.
        m_quad = gameObject.transform.Find("quad").gameObject;

        m_weapon = gameObject.GetComponent<BaseWeapon>();
        m_sprite = m_quad.GetComponent<SpriteRenderer>();
        m_sprite.color = green;

        p_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

        m_buildingGUI = GameObject.Find("BuildingGUI").GetComponent<BuildingGUI>();

        Transform child = transform.Find("radius_renderer");
        if (child)
        {
            m_radiusRenderer = child.gameObject;
        }
        child = transform.Find("selection_renderer");
        if (child)
        {
            m_selection = child.gameObject;
        }

        child = transform.Find("rune_icon");
        if (child)
        {
            m_rune = child.GetComponent<RuneIcon>();
        }
    }

    public void Init()
    {
        SetState(BUILDING_IDLE);
    }

    // Update is called once per frame
    void Update()
    {
        // Both state handlers are empty, so each frame effectively only rescales the quad.
        switch (m_state)
        {
            case BUILDING_IDLE:
                UpdateBuildingIdle();
                break;
            case BUILDING_MOVING:
                UpdateBuildingMoving();
                break;
        };

        SetupQuad();
    }

    private void UpdateBuildingIdle()
    {

    }

    private void UpdateBuildingMoving()
    {
    }

    public void MouseDown(bool createNew, bool deleteByClick = false)
    {
        // Idle: holding the left button selects the item through the grid and plays the pick
        // sound.
        if (m_state == BUILDING_IDLE)
        {
            if (Input.GetKey("mouse 0"))
            {
                p_grid.SelectObject(gameObject, -1, true);
                p_grid.UpdateBaseRotation();

                UISounds.PlayPickWeapon();
            }
        }
        else if (m_state == BUILDING_MOVING)
        {
            // Green is the placement test, set by SetCanBePlaced; any other color plays the
            // refusal sound.
            if (m_sprite.color == green)
            {
                if (Input.GetKey("mouse 0"))
                {
                    p_grid.ResetCurrObject();

                    m_weapon.Place();

                    CreateSecondPartOfWeapon(createNew);

                    UISounds.PlayPlaceWeapon();
                }
            }
            else
            {
                UISounds.NoPlaceWeapon();
            }
            // Runs after either outcome while moving, including after a successful placement.
            if (deleteByClick)
            {
                p_grid.DeleteCurrObject();
            }
        }
    }

    /// <summary>
    /// Teleport, lightning and mini laser add their cost back in dollars before the grid creates
    /// the next part, the last two only when their manager reports it is needed; block and disco
    /// disable their buttons, and other types spawn another copy at the mouse only when createNew
    /// is true.
    /// </summary>
    private void CreateSecondPartOfWeapon(bool createNew)
    {
        if (m_weaponType == PlacementGrid.TELEPORT)
        {
            PlayerMoney.IncDollars(p_grid.GetCost(GetWeaponType()));
            p_grid.CreateTeleport();
            GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
            m_buildingGUI.DisableTeleportButton();
        }
        else if (m_weaponType == PlacementGrid.LIGHTNING)
        {
            if (LightningManager.needLightning())
            {
                PlayerMoney.IncDollars(p_grid.GetCost(GetWeaponType()));
                p_grid.CreateLightning();
                GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
            }
        }
		else if (m_weaponType == PlacementGrid.MINI_LASER)
		{
			if (MiniLaserManager.needLaser())
			{
                PlayerMoney.IncDollars(p_grid.GetCost(GetWeaponType()));
				p_grid.CreateMinilaser();
                GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
			}
		}
        else if (m_weaponType == PlacementGrid.BLOCK)
        {
            m_buildingGUI.DisableBlockButton();
            GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
        }
        else if (m_weaponType == PlacementGrid.DISCO)
        {
            m_buildingGUI.DisableDiscoButton();
            GameObject.Find("Canvas").GetComponent<GUIManager>().HideWeaponPrice();
        }
        else if (createNew)
        {
            p_grid.CreateObjectInMousePos(m_weaponType);
        }
    }

    private void SetupQuad()
    {
        // Size in units is size / 100 * 5, so the default 40 by 20 gives a 2 by 1 quad.
        float w = sizeX / 100.0f * 5;
        float h = sizeY / 100.0f * 5;

        m_quad.transform.localScale = new Vector3(w, h, 1);
    }

    /// <summary>
    /// Stores the real size and offset, then squares the collider to its smaller side: 3 by 1
    /// becomes 1 by 1, 1 by 2 becomes 1 by 1; the offset is unchanged. SetState must have run first
    /// to fetch m_collider.
    /// </summary>
    public void SetPlacementCollider()
    {
        m_realSize = m_collider.size;
        m_realOffset = m_collider.offset;

        Vector2 tileSize = m_collider.size;
        Vector2 tileOffset = m_collider.offset;

        if (m_collider.size.x > m_collider.size.y)
        {
            tileSize.x = tileSize.y;
        }
        else
        {
            tileSize.y = tileSize.x;
        }
        m_collider.size = tileSize;
        m_collider.offset = tileOffset;
    }

    /// <summary>
    /// Restores the values stored by SetPlacementCollider; called earlier it applies zero vectors.
    /// </summary>
    public void SetCollisionCollider()
    {
        m_collider.size = m_realSize;
        m_collider.offset = m_realOffset;
    }

    public void SetState(int newState)
    {
        m_state = newState;
        // Fetched here because SetState can run before Start.
        if (!m_collider)
        {
            m_collider = gameObject.GetComponent<BoxCollider2D>();
        }

        if (newState == BUILDING_IDLE)
        {
            SetDrawQuad(false);
            SetDrawRadius(false);
        }
        // Any state other than these two only changes m_state.
        if (newState == BUILDING_MOVING)
        {
            SetDrawQuad(true);
            SetDrawRadius(true);
        }

    }

    public void SetDrawRadius(bool flag)
    {
        // Looks the child up lazily because this can be called before Start assigns it.
        if (!m_radiusRenderer)
        {
            Transform radiusRenderTransf = transform.Find("radius_renderer");
            if (radiusRenderTransf)
            {
                m_radiusRenderer = radiusRenderTransf.gameObject;
            }
        }
        if (m_radiusRenderer)
        {
            m_radiusRenderer.SetActive(flag);
        }
    }

    public void SetDrawQuad(bool flag)
    {
        // Lazy lookup for calls made before Start; a missing quad child throws.
        if (!m_quad)
        {
            m_quad = gameObject.transform.Find("quad").gameObject;
        }

        drawQuad = flag;
        if (m_quad)
        {
            m_quad.active = flag;
        }
    }

    public void SetCanBePlaced(bool canBePlacedhere)
    {
        // Does nothing until Start has assigned the sprite.
        if (m_sprite)
        {
            if (canBePlacedhere)
            {
                m_sprite.color = green;
            }
            else
            {
                m_sprite.color = red;
            }
        }
    }

    public void AlreadyPlacedBlink()
    {
        SetDrawQuad(true);
        // Uses m_sprite directly, so Start must have run.
        m_sprite.color = alreadyPlaced;
    }

    public void SetWeaponType(int type)
    {
        m_weaponType = type;
    }
    public int GetWeaponType()
    {
        return m_weaponType;
    }

    public void SetMyPlacementMode(int val)
    {
        m_placementMode = val;
    }

    public int GetMyPlacementMode()
    {
        return m_placementMode;
    }

    public void SetMyPlacement(int val)
    {
        m_placement = val;
    }

    public int GetMyPlacement()
    {
        return m_placement;
    }

    public int GetState()
    {
        return m_state;
    }

    public bool GetDrawQuad()
    {
        return drawQuad;
    }

    /// <summary>
    /// Copies state and placement fields only; colliders, sizes and rune are not copied.
    /// </summary>
    public void CopyData(GridElement elem)
    {
        drawQuad = elem.GetDrawQuad();
        m_weaponType = elem.GetWeaponType();
        m_state = elem.GetState();
        m_placementMode = elem.GetMyPlacementMode();
        m_placement = elem.GetMyPlacement();
    }

    public void ShowSelection()
    {
        if (m_selection)
        {
            m_selection.SetActive(true);
        }
    }

    public void HideSelection()
    {
        if (m_selection)
        {
            m_selection.SetActive(false);
        }
    }

    public void HighlightForRune()
    {
        SetDrawQuad(true);
        m_sprite.color = runeHighlight;
    }

    public bool IsHighlightedForRune()
    {
        return m_sprite.color == runeHighlight;
    }

    public void SelectRune(int id)
    {
        // A rune id of 0 means none is set, so only a real previous rune is unhighlighted in
        // RunesGUI.
        int oldRune = m_rune.GetId();
        if(oldRune > 0)
        {
            RunesGUI.HighlightRune(oldRune, false);
        }
        m_rune.SelectRune(m_weapon, id);
    }

    public void RemoveRune(int id)
    {
        // Clears only when the given id is the current rune, by selecting rune 0.
        if(m_rune.GetId() == id)
        {
            m_rune.SelectRune(m_weapon, 0);
        }
    }
}
