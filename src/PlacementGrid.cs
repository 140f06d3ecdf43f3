/*
 * Manages building mode for a grid of placeable weapons: buying and spawning them, carrying one
 * with the mouse, snapping it to allowed zones (walls, floor, roof, center and the four sides of a
 * placed block), checking overlaps, and selling or clearing them with refunds. CreateObject
 * charges the base price, spawns a prefab and makes it the carried object. Each frame, Update
 * clamps the cursor and places the object, runs CheckPlacements and CheckBorders on the shared
 * m_screenPos, and places it again. It then tests overlaps with CheckCollisons and marks whether
 * the object can be placed. Placed objects live in m_objects and in per-zone lists that the clear
 * methods empty; DeleteObject and DeleteObjectFromLists together refund and destroy them. Start
 * finds the scene zones and fills the price table that every purchase and refund reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlacementGrid : MonoBehaviour
{
	/// <summary>
	/// Grid unit that turns an element's sizeX/sizeY into screen margins; Update's delete margin is
	/// CELL_SIZE*8 = 40 units times the game scale.
	/// </summary>
	public const int CELL_SIZE = 5;
	public const float NEW_OBJECT_POZ_Z = 0.0f;

	/// <summary>
	/// Extra screen margins, scaled by the game scale, between the screen edges and the roof line
	/// (top) and floor line (bottom) that Update computes into Y_CHEK_POS_2 and Y_CHEK_POS_1.
	/// </summary>
	const float GRID_OFFSET_TOP = 135;
	const float GRID_OFFSET_BOTTOM = 85;

	/// <summary>
	/// Prefabs that CreateObject instantiates, one per weapon type; teleports are taken from
	/// TeleportManager instead.
	/// </summary>
	public GameObject mine_pefab;
	public GameObject spring_pefab;
	public GameObject spring_l_pefab;
	public GameObject spring_r_pefab;
	public GameObject crossbow_pefab;
	public GameObject minigan_pefab;
	public GameObject gun_pefab;
	public GameObject axe_pefab;
	public GameObject saw_pefab;
	public GameObject block_pefab;
	public GameObject hook_pefab;
	public GameObject lightning_pefab;
	public GameObject firegun_prefab;
	public GameObject gravitygun_pefab;
	public GameObject teleport_pefab;
	public GameObject rocket_pefab;
	public GameObject stake_pefab;
	public GameObject barrel_pefab;
	public GameObject shotgun_prefub;
	public GameObject thumbtack_prefub;
	public GameObject waterPool_prefub;
	public GameObject fist_prefub;
	public GameObject disco_prefub;
	public GameObject sawgun_prefub;
	public GameObject deathRay_prefub;
	public GameObject spicke_prefub;
	public GameObject blackhole_prefub;
	public GameObject laserweapon_prefub;
	public GameObject zerogravity_prefab;
	public GameObject granatomet_prefab;
	public GameObject acid_prefab;
	public GameObject monstro_prefab;
	public GameObject icegun_prefab;
	public GameObject minilaser_prefab;

	/// <summary>
	/// Object the cursor hovers while nothing is carried. SelectObjectUnderMouse sets it and
	/// ResetSelection clears it, and it is the target of right-click selling and
	/// ChangeCurrentObjectRotation.
	/// </summary>
	GameObject m_objectUnderMouse = null;
	GridElement m_elementUnderMouse = null;

	SoundManager  m_soundManager;

	/// <summary>
	/// Every placed or carried weapon. The zone lists below hold subsets of it; an object leaves
	/// them while carried but stays here, and only removal from this list refunds its cost.
	/// </summary>
	List <GameObject> m_objects = new List<GameObject>();
	List <GameObject> m_objectsFloor  = new List<GameObject>();
	List <GameObject> m_objectsLWall  = new List<GameObject>();
	List <GameObject> m_objectsRWall  = new List<GameObject>();
	List <GameObject> m_objectsRoof   = new List<GameObject>();
	List <GameObject> m_objectsCenter = new List<GameObject>();
	List <GameObject> m_objectsBlock = new List<GameObject>();

	/// <summary>
	/// Parallel lists: entry i is the sorting layer that sprite i had before the carried object was
	/// moved to the SelectedWeapon layer.
	/// </summary>
	List <string> 	      m_currObjectLayers  = new List<string>();
	List <SpriteRenderer> m_currObjectSprites = new List<SpriteRenderer>();

	/// <summary>
	/// False while the cursor is over the rotation-direction button, so hover logic does not hide
	/// the button being clicked and TestClickAnyObject ignores the click.
	/// </summary>
	bool m_canHideRotationB = true;

	GameObject m_rotationDirrectionB = null;
	GameObject m_rune1OnWeapon = null;

	/// <summary>
	/// The carried object and its GridElement; both are null whenever nothing follows the mouse,
	/// and Update branches on that.
	/// </summary>
	GameObject 	m_currObject  = null;
	Vector3 	m_baseRotation;
	GridElement m_currElement = null;
	/// <summary>
	/// Set when the carried object snapped to a wall or a block side this frame;
	/// UpdateCurrObjectWorldPos then stops centering it horizontally on the cursor.
	/// </summary>
	bool 		m_currElementInFixedZone = false;
	BuildingGUI m_buildingGUI;

	Camera 		  m_camera       = null;
	ClearScreen   m_clearScreen  = null;
	RectTransform m_canvasRect   = null;

	/// <summary>
	/// Starts true, so hover and click selection stay off until StopIgnoreSelection runs, which
	/// CreateObject does outside game loading.
	/// </summary>
	bool m_ignoreSelection = true;

	/// <summary>
	/// Rune mode: while set, a left click on a highlighted weapon attaches rune m_placeRuneId and
	/// any other click cancels it.
	/// </summary>
	bool m_inPlaceRune = false;
	int  m_placeRuneId = 0;

	GUIManager m_guiManager;

	public const int UNKNOWN_WEAPON = -1;

	/// <summary>
	/// Weapon ids. They index m_weaponsBaseCost and are stored in GridElement, so every value must
	/// stay below TOTAL_WEAPONS.
	/// </summary>
	public const int MINE 		= 0;
	public const int SPRING 	= 1;	
	public const int SPRING_L 	= 2;	
	public const int SPRING_R 	= 3;
	public const int CROSSBOW 	= 4;
	public const int MINIGUN 	= 5;
	public const int GUN 		= 6;
	public const int GRAVITY 	= 7;
	public const int TELEPORT 	= 8;
	public const int AXE 		= 9;
	public const int SAW        = 10;
	public const int BLOCK      = 11;
	public const int HOOK       = 12;
	public const int LIGHTNING  = 13;
	public const int FIREGUN    = 14;
	public const int ROCKET     = 15;
	public const int PERIODIC_FIRE = 16;
	public const int STAKE      = 17;
	public const int BARREL     = 18;
	public const int SHOTGUN    = 19;
	public const int THUMBTACK  = 20;
	public const int WATER_POOL = 21;
	public const int FIST       = 22;
	public const int DISCO      = 23;
	public const int SAWGUN     = 24;
	public const int DEATHRAY   = 25;
	public const int SPICKE     = 26;
	public const int BLACKHOLE  = 27;
	public const int LASER      = 28;
	public const int ZERO_GRAVITY = 29;
	public const int GRANATOMET = 30;
	public const int ACID 		= 31;
	public const int MONSTRO 	= 32;
	public const int ICEGUN 	= 33;
	public const int MINI_LASER = 34;
	public const int PERIODIC_SHOCK = 35;
	public const int WALLS_WEAPONS = 36;
	public const int PERIODIC_ACID = 37;
	public const int PERIODIC_ICE = 38;
	public const int TOTAL_WEAPONS = 39;

	/// <summary>
	/// Base prices copied into m_weaponsBaseCost in Start. Both side springs share SPRING_COST, and
	/// types with no entry there cost 0.
	/// </summary>
	const int MINE_COST 	 = 75;
	const int SPRING_COST 	 = 100;
	const int CROSSBOW_COST  = 150;
	const int MINIGUN_COST   = 240;
	const int GUN_COST 		 = 375;
	const int GRAVITY_COST 	 = 110;
	const int TELEPORT_COST  = 150;
	const int AXE_COST 		 = 900;
	const int SAW_COST       = 150;
	const int BLOCK_COST     = 50;
	const int HOOK_COST      = 125;
	const int LIGHTNING_COST = 230;
	const int FIREGUN_COST   = 260;
	const int ROCKET_COST    = 450;
	const int STAKE_COST     = 280;
	const int BARREL_COST    = 560;
	const int SHOTGUN_COST   = 195;
	const int WATER_POOL_COST = 375;
	const int DISCO_COST      = 250;
	const int SAWGUN_COST     = 160;
	const int DEATHRAY_COST   = 750;
	const int SPICKE_COST     = 130;
	const int BLACKHOLE_COST  = 1350;
	const int LASER_COST      = 200;
	const int ZERO_GRAVITY_COST = 200;
	const int GRANATOMET_COST = 440;
	const int ACID_COST 	  = 150;
	const int MONSTRO_COST 	  = 125;
	const int ICEGUN_COST 	  = 250;
	const int MINI_LASER_COST = 190;

	/// <summary>
	/// Indexed by weapon id; Start fills it, so GetCost returns 0 for any id before Start has run.
	/// </summary>
	int [] m_weaponsBaseCost = new int[TOTAL_WEAPONS];

	/// <summary>
	/// Time since the last handled click; a click is handled only once this passes m_maxClickDelay.
	/// </summary>
	float m_clickDelay  	= 0;
	float m_maxClickDelay 	= 0.05f;

	Vector3 m_lastMousePos = new Vector3();

	bool leftMouseDown  = false;
	bool rightMouseDown = false;

	float SCREEN_WIDTH;
	float SCREEN_HEIGHT;

	float m_gameScale = 1.0f;
	float m_scaleWas = 1.0f;

	/// <summary>
	/// Passed to GridElement.MouseDown on the next click after CreateObject, then reset in
	/// TestClickAnyObject.
	/// </summary>
	bool m_needCreateNewObject = false;

	/// <summary>
	/// Stops a freshly created object, which spawns off the grid, from being sold by Update's
	/// out-of-area test until the cursor has been inside the area once.
	/// </summary>
	bool m_canDeleteCurrObjNow = false;
	/// <summary>
	/// Bit mask of the zones the current object may use, built from WALLS, CENTER, FLOOR, ROOF and
	/// the BLOCK_ bits; a crossbow, for example, gets 1|16|32|64|128 = 241.
	/// </summary>
	int  m_placementMode = 0;
	/// <summary>
	/// Screen point the carried object is placed at. Update seeds it from the cursor, then
	/// CheckPlacements and CheckBorders may rewrite it before the final world placement.
	/// </summary>
	Vector3 m_screenPos;

	float m_addOffsetX = 0;
	float m_addOffsetY = 0;

	/// <summary>
	/// Set by CheckPlacements when the object snaps to a wall (vertical) or to the floor or roof
	/// (horizontal); CheckBorders uses and clears them in the same frame.
	/// </summary>
	bool m_needCheckVerticalBorder = false;
	bool m_needCheckHorizontalBorder = false;

	Vector3 m_worldPos;
	
	/// <summary>
	/// Screen-space lines of the play area, recomputed by Update on each carried frame: the X
	/// values are the walls, the Y values the floor and roof. The _1 values are static, so other
	/// classes can read them.
	/// </summary>
	public static float X_CHECK_POS_1;
	float X_CHECK_POS_2;
	public static float Y_CHEK_POS_1;
	float Y_CHEK_POS_2;

	float m_offsetX = 0;
	float m_offsetY = 0;

	bool m_needZonesVisible = false;

	int m_countTeleport = 0;
	
	/// <summary>
	/// Bits for m_placementMode, one per zone kind, combined with |.
	/// </summary>
	public const int NONE = 0;
	public const int WALLS = 1;
	public const int CENTER = 2;
	public const int FLOOR = 4;
	public const int ROOF = 8;
	public const int BLOCK_LEFT = 16;
	public const int BLOCK_RIGHT = 32;
	public const int BLOCK_TOP = 64;
	public const int BLOCK_BOTTOM = 128;
	
	GameObject m_leftWall;
	GameObject m_rightWall;
	GameObject m_center1;
	GameObject m_center2;
	GameObject m_center3;
	GameObject m_center_red;
	GameObject m_center_red2;
	GameObject m_center_red3;
	GameObject m_center_red4;
	GameObject m_center_red5;
	GameObject m_floor;
	GameObject m_roof;

	/// <summary>
	/// The placed block and its four side zones, given by SetBlockZones; while m_block is null all
	/// block logic is skipped.
	/// </summary>
	GameObject m_block;
	GameObject m_blockLeft;
	GameObject m_blockRight;
	GameObject m_blockTop;
	GameObject m_blockBottom;

	GameObject m_disco;

	TeleportManager m_tManager;

	/// <summary>
	/// True when the carried object snapped to a block side in the latest CheckPlacements;
	/// CheckCollisons then ignores everything already mounted on the block.
	/// </summary>
	bool m_addedToBock = false;
	int   m_currSprLayerId;

	// Use this for initialization
	void Start () 
	{
		m_camera      = Camera.main;
		m_clearScreen = GameObject.Find("ClearScreen").GetComponent<ClearScreen>();

		var canvas = GameObject.Find("Canvas");
		m_canvasRect = (RectTransform)canvas.transform;

		SCREEN_WIDTH  = Screen.width;
		SCREEN_HEIGHT = Screen.height;

		// GameObject.Find sees only active objects, so these zone objects must be active when
		// Start runs; SetZonesVisible(false, true) below hides them afterwards.
		m_leftWall  = GameObject.Find("left_wall_placement").gameObject;
		m_rightWall = GameObject.Find("right_wall_placement").gameObject;
		m_center1   = GameObject.Find("center_placement_1").gameObject;
		m_center2   = GameObject.Find("center_placement_2").gameObject;
		m_center3   = GameObject.Find("center_placement_3").gameObject;
		m_center_red   = GameObject.Find("center_placement_red").gameObject;
		m_center_red2  = GameObject.Find("center_placement_red_2").gameObject;
		m_center_red3  = GameObject.Find("center_placement_red_3").gameObject;
		m_center_red4  = GameObject.Find("center_placement_red_4").gameObject;
		m_center_red5  = GameObject.Find("center_placement_red_5").gameObject;
		m_floor     = GameObject.Find("floor_placement").gameObject;
		m_roof      = GameObject.Find("roof_placement").gameObject;

		m_rotationDirrectionB = GameObject.Find("b_rotationDirrection").gameObject;

		m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();

		m_tManager = GameObject.Find("Managers").GetComponent<TeleportManager>();

		m_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		// Fill the price table by id. SPRING_L and SPRING_R reuse SPRING_COST; THUMBTACK, FIST and
		// the PERIODIC and WALLS ids keep 0.
		m_weaponsBaseCost[MINE] = MINE_COST;
		m_weaponsBaseCost[SPRING] = SPRING_COST;
		m_weaponsBaseCost[SPRING_L] = SPRING_COST;
		m_weaponsBaseCost[SPRING_R] = SPRING_COST;
		m_weaponsBaseCost[CROSSBOW] = CROSSBOW_COST;
		m_weaponsBaseCost[MINIGUN] = MINIGUN_COST;
		m_weaponsBaseCost[GUN] = GUN_COST;
		m_weaponsBaseCost[GRAVITY] = GRAVITY_COST;
		m_weaponsBaseCost[TELEPORT] = TELEPORT_COST;
		m_weaponsBaseCost[AXE] = AXE_COST;
		m_weaponsBaseCost[SAW] = SAW_COST;
		m_weaponsBaseCost[BLOCK] = BLOCK_COST;
		m_weaponsBaseCost[HOOK] = HOOK_COST;
		m_weaponsBaseCost[LIGHTNING] = LIGHTNING_COST;
		m_weaponsBaseCost[FIREGUN] = FIREGUN_COST;
		m_weaponsBaseCost[ROCKET] = ROCKET_COST;
		m_weaponsBaseCost[STAKE] = STAKE_COST;
		m_weaponsBaseCost[BARREL] = BARREL_COST;
		m_weaponsBaseCost[SHOTGUN] = SHOTGUN_COST;
		m_weaponsBaseCost[WATER_POOL] = WATER_POOL_COST;
		m_weaponsBaseCost[DISCO] = DISCO_COST;
		m_weaponsBaseCost[SAWGUN] = SAWGUN_COST;
		m_weaponsBaseCost[DEATHRAY] = DEATHRAY_COST;
		m_weaponsBaseCost[SPICKE] = SPICKE_COST;
		m_weaponsBaseCost[BLACKHOLE] = BLACKHOLE_COST;
		m_weaponsBaseCost[LASER] = LASER_COST;
		m_weaponsBaseCost[ZERO_GRAVITY] = ZERO_GRAVITY_COST;
		m_weaponsBaseCost[GRANATOMET] = GRANATOMET_COST;
		m_weaponsBaseCost[ACID] = ACID_COST;
		m_weaponsBaseCost[MONSTRO] = MONSTRO_COST;
		m_weaponsBaseCost[ICEGUN] = ICEGUN_COST;
		m_weaponsBaseCost[MINI_LASER] = MINI_LASER_COST;

		m_offsetX = 0;
		Y_CHEK_POS_1 = 0;

		// forceSet makes this hide the zones even while a saved game is loading.
		SetZonesVisible(false, true);

		m_buildingGUI = GameObject.Find("BuildingGUI").GetComponent<BuildingGUI>();

		// Keeps this grid across scene loads, like the weapons that CreateObject marks the same
		// way.
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This runs even in play mode, before the early return. If any mounted weapon reports
		// S_AIM, the block is marked evil.
		if(m_block)
		{
			for(int i=0; i<m_objectsBlock.Count; i++)
			{
				var w = m_objectsBlock[i].GetComponent<BaseWeapon>();
				if(w && w.GetState() == BaseWeapon.S_AIM)
				{
					m_block.GetComponent<Block>().SetEvil();
				}
			}
		}

		if(Game.state == "play") return;

		// Screen size and game scale are read again every frame so the clamp lines below follow
		// resolution changes.
		SCREEN_WIDTH  = Screen.width;
		SCREEN_HEIGHT = Screen.height;

		m_gameScale = MainCamera.GAME_SCALE_X;

		// Adds the fixed step, not the frame time: with a fixedDeltaTime of 0.02, three frames
		// (0.06) must pass before a click beats m_maxClickDelay of 0.05.
		m_clickDelay += Time.fixedDeltaTime;

		leftMouseDown = Input.GetMouseButtonDown(0);
		rightMouseDown = Input.GetMouseButtonDown(1);

		// Hover selection is redone only after the cursor moves more than one pixel, and
		// m_lastMousePos is updated only while selection is active.
		float diff = Vector3.Distance(Input.mousePosition, m_lastMousePos);
		if(diff > 1)
		{
			if(!m_ignoreSelection)
			{
				SelectObjectUnderMouse();
				m_lastMousePos = Input.mousePosition;
			}
		}

		// Nothing carried: handle clicks and hover on placed weapons.
		if(m_currObject == null)
		{
			if(leftMouseDown && m_clickDelay > m_maxClickDelay)
			{
				m_clickDelay = 0;
				TestClickAnyObject(Input.mousePosition.x, Input.mousePosition.y);
				m_clickDelay = 0;
			}	
			
			// Right-clicking a hovered weapon sells it, with DeleteObject refunding its cost; rune
			// mode blocks this.
			if(m_elementUnderMouse != null && m_objectUnderMouse != null && !m_inPlaceRune)
			{
				if(rightMouseDown && m_clickDelay > m_maxClickDelay)
				{
					m_clickDelay = 0;
					DeleteObject(m_elementUnderMouse.gameObject);
					m_elementUnderMouse = null;
					return;
				}

				if(m_canHideRotationB)
				{
					m_rotationDirrectionB.SetActive(false);
				}

				int type = m_elementUnderMouse.GetWeaponType();

				// Only these types spin, so only they get the direction button, placed under the
				// hovered object.
				if(type == AXE || type == SAW || type == BARREL)
				{
					m_rotationDirrectionB.SetActive(true);

					Vector3 viewPos = Camera.main.WorldToViewportPoint(m_objectUnderMouse.transform.position);
	      
					// Viewport coordinates run 0..1; subtracting 0.5 and scaling by screen size
					// over game scale gives canvas units from the centre. With x = 0.75, width
					// 1920 and scale 1.5: 0.25*1920/1.5 = 320.
					viewPos.x = (-0.5f + viewPos.x) * SCREEN_WIDTH/m_gameScale;
					viewPos.y = (-0.5f + viewPos.y) * SCREEN_HEIGHT/m_gameScale;
	      
					viewPos.y -= m_elementUnderMouse.sizeY*CELL_SIZE;

					m_rotationDirrectionB.transform.localPosition = new Vector3(viewPos.x, viewPos.y, m_rotationDirrectionB.transform.localPosition.z);
				}
			}	
		}
		else
		if(m_currObject != null)
		{
			// Carrying an object: drop hover state and the rotation button, then clamp the cursor
			// between the wall lines.
			ResetSelection();

			m_rotationDirrectionB.SetActive(false);

			m_screenPos = Input.mousePosition;
			
			m_offsetX = 0;
			m_offsetY = 0;

			// The wall lines sit the camera's half margin, times the game scale, in from each
			// screen edge.
			X_CHECK_POS_1  = MainCamera.HALF_DELTA_X*m_gameScale;
			X_CHECK_POS_2  = SCREEN_WIDTH - MainCamera.HALF_DELTA_X*m_gameScale;

			if(m_screenPos.x < X_CHECK_POS_1)
			{
				m_screenPos.x = X_CHECK_POS_1;
			}

			if(m_screenPos.x > X_CHECK_POS_2)
			{
				m_screenPos.x = X_CHECK_POS_2;
			}

			// Floor and roof lines add GRID_OFFSET_BOTTOM and GRID_OFFSET_TOP to the camera margin
			// before scaling.
			Y_CHEK_POS_1 = (MainCamera.HALF_DELTA_Y + GRID_OFFSET_BOTTOM)*m_gameScale;
			Y_CHEK_POS_2 = SCREEN_HEIGHT - (MainCamera.HALF_DELTA_Y + GRID_OFFSET_TOP)*m_gameScale;

			// More than 40 scaled units past the floor or roof line, the carried object is sold
			// once m_canDeleteCurrObjNow allows it. Above the roof without that permission the
			// frame stops here; below the floor it carries on.
			float zoneRadius = CELL_SIZE*8 * m_gameScale;

			if(m_screenPos.y < Y_CHEK_POS_1 - zoneRadius)
			{
				if(m_canDeleteCurrObjNow)
				{
					DeleteObject(m_currObject);
					return;
				}
			}
			else
			if(m_screenPos.y > Y_CHEK_POS_2 + zoneRadius)
			{
				if(m_canDeleteCurrObjNow)
				{
					DeleteObject(m_currObject);
					return;
				}
				else
				{
					return;
				}
			}
			else
			{
				// Being inside the area once arms the sell-on-leave rule for this object.
				m_canDeleteCurrObjNow = true;
			}

			// World size of the element for the price label: sizeX/20 equals sizeX*0.05, the same
			// scale UpdateCurrObjectWorldPos uses.
			Vector3 currObjectSize = new Vector3(m_currElement.sizeX / 20.0f, -m_currElement.sizeY / 20.0f);

			// Undo last frame's mirroring; CheckPlacements sets x scale to -1 again for the right
			// wall and the left block side.
			m_currObject.transform.localScale = new Vector3(1, m_currObject.transform.localScale.y, m_currObject.transform.localScale.z);

			m_addOffsetX = 0;
			m_addOffsetY = 0;

			m_currElementInFixedZone = false;

			// The first pass places the object at the raw cursor, so its collider sits where the
			// zone test needs it. CheckPlacements may snap m_screenPos to a zone and CheckBorders
			// may clamp it; the second pass places the object there. SetPlacementCollider and
			// SetCollisionCollider each run just before the test that reads the BoxCollider2D
			// bounds.
			UpdateCurrObjectWorldPos(false);
			m_currElement.SetPlacementCollider();

			bool placementOk = CheckPlacements(m_currObject, true);

			CheckBorders();

			UpdateCurrObjectWorldPos(true);

			m_guiManager.UpdateWeaponPricePos(m_currObject.transform.position, currObjectSize, m_currObject.transform.localScale.x, m_currObject.transform.eulerAngles.z);            

			m_currElement.SetCollisionCollider();
			
			bool collisionOk = CheckCollisons(m_currObject, true, null);
			
			// Moving the block also checks every weapon mounted on it, against other objects
			// (skipping the block itself) and against the zones; one failure makes the whole move
			// invalid. Both checks read the placement mode of m_currElement, the block.
			bool isBlockFree = true;
			if(m_currElement.GetWeaponType() == BLOCK)
			{
				for(int i=0; i<m_objectsBlock.Count; i++)
				{
					m_objectsBlock[i].GetComponent<GridElement>().SetDrawQuad(true);
					bool bc = CheckCollisons(m_objectsBlock[i], false, m_currObject);
					if(!bc)
					{
						isBlockFree = false;
					}

					bc = CheckPlacements(m_objectsBlock[i], false);
					if(!bc)
					{
						isBlockFree = false;
					}
				}
			}

			if(!isBlockFree) collisionOk = false;

			m_currElement.SetCanBePlaced(collisionOk && placementOk);
			
			// Mounted weapons take the block's verdict, so the whole group shows one state.
			if(m_currElement.GetWeaponType() == BLOCK)
			{
				for(int i=0; i<m_objectsBlock.Count; i++)
				{
					m_objectsBlock[i].GetComponent<GridElement>().SetDrawQuad(true);
					m_objectsBlock[i].GetComponent<GridElement>().SetCanBePlaced(collisionOk && placementOk);
				}
			}

			// Clicks on the carried object go to its GridElement; the right button passes
			// deleteByClick.
			if(Input.GetMouseButtonDown(0) && m_clickDelay > m_maxClickDelay)
			{
				m_clickDelay = 0;
				TestClickCurrObject(Input.mousePosition.x, Input.mousePosition.y);
			}
			
			if(Input.GetMouseButtonDown(1) && m_clickDelay > m_maxClickDelay)
			{
				m_clickDelay = 0;
				TestClickCurrObject(Input.mousePosition.x, Input.mousePosition.y, true);
			}
		}
	}

	/// <summary>
	/// Clears hover state and its highlight; the rotation button stays visible while the cursor is
	/// on it.
	/// </summary>
	public void ResetSelection()
	{
		if(m_canHideRotationB)
		{
			m_rotationDirrectionB.SetActive(false);
		}

		if(m_elementUnderMouse)
		{
			m_elementUnderMouse.HideSelection();
		}

		m_objectUnderMouse  = null;
		m_elementUnderMouse = null;
	}

	/// <summary>
	/// The first object in m_objects whose collider contains the cursor wins. The cursor point
	/// takes the object's z so the 3D Bounds.Contains test works on 2D collider bounds.
	/// </summary>
	void SelectObjectUnderMouse()
	{
		ResetSelection();

		for(int i=0; i<m_objects.Count; i++)
		{
			GameObject obj = m_objects[i];
			if(obj == null) continue;
			BoxCollider2D atCollider = obj.GetComponent<BoxCollider2D>();
			Vector3 pz = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pz.z = obj.transform.position.z;
			bool isOn = atCollider.bounds.Contains(pz);
			if(isOn)
			{
				m_objectUnderMouse  = obj;
				m_elementUnderMouse = obj.GetComponent<GridElement>();
				m_elementUnderMouse.ShowSelection();
				break;
			}
		}
	}
	
	/// <summary>
	/// Handles a left click when nothing is carried. It returns early while selection is off or the
	/// cursor is on the rotation button. In rune mode only a highlighted weapon takes the rune; a
	/// miss or any other weapon cancels rune mode.
	/// </summary>
	void TestClickAnyObject(float x, float y)
	{
		if(m_ignoreSelection) return;
		if(!m_canHideRotationB) return;

		bool clicked = false;

		for(int i=0; i<m_objects.Count; i++)
		{
			GameObject obj = m_objects[i];
			BoxCollider2D atCollider = obj.GetComponent<BoxCollider2D>();
			Vector3 pz = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pz.z = obj.transform.position.z;
			bool isOn = atCollider.bounds.Contains(pz);
			if(isOn)
			{
			  GridElement elem = obj.GetComponent<GridElement>();
			  if(m_inPlaceRune)
			  {
			  	if(elem.IsHighlightedForRune())
			  	{
			  	ExitPlaceRune(elem);
			  	clicked = true;
				}
			  }
			  else
			  {
			    // Hands the click to the weapon with the create flag, which is cleared after this
			    // first click.
			    elem.MouseDown(m_needCreateNewObject, false);
			    m_guiManager.HideWeaponPrice();

				m_needCreateNewObject = false;
			  }

			  break;
			}
		}

		if(!clicked)
		{
			if(m_inPlaceRune)
			{
			  RunesGUI.HighlightRune(m_placeRuneId, false);
			  ResetPlaceRune();
			}
		}
	}

	/// <summary>
	/// Forwards a click to the carried object only when the live cursor is inside its collider.
	/// </summary>
	void TestClickCurrObject(float x, float y, bool deleteByClick = false)
	{
		BoxCollider2D atCollider = m_currObject.GetComponent<BoxCollider2D>();
		Vector3 pz = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		pz.z = m_currObject.transform.position.z;
		bool isOn = atCollider.bounds.Contains(pz);

		if(isOn)
		{
			GridElement elem = m_currObject.GetComponent<GridElement>();
			elem.MouseDown(m_needCreateNewObject, deleteByClick);
		}
	}

	/// <summary>
	/// Places the carried object at m_screenPos on a 0.05 world grid. Its local origin is the
	/// top-left corner, with the shape reaching sizeX*0.05 right and sizeY*0.05 down. Half that
	/// size, turned by the object's rotation and scale, is subtracted to centre it on the cursor;
	/// in a fixed zone only the vertical half is.
	/// </summary>
	void UpdateCurrObjectWorldPos(bool forceFixed)
	{
		Vector3 currObjectSize = new Vector3((m_currElement.sizeX * 0.05f)/2, -(m_currElement.sizeY * 0.05f)/2, 0);

		if(m_currElementInFixedZone)
		{
			currObjectSize.x = 0;
		}

		Vector3 dif = m_currObject.transform.TransformVector(currObjectSize);
		dif.z = 0;
		
		m_screenPos = new Vector3(m_screenPos.x, m_screenPos.y, m_screenPos.z);

		m_worldPos = Camera.main.ScreenToWorldPoint(m_screenPos);

		m_worldPos.x -= dif.x;
		m_worldPos.y -= dif.y;
		
		// Snap to 1/20 of a world unit: 1.234*20 = 24.68, rounded to 25, divided by 20 gives 1.25.
		m_worldPos.x = Mathf.Round(m_worldPos.x*20.0f)/20.0f;
		m_worldPos.y = Mathf.Round(m_worldPos.y*20.0f)/20.0f;

		// The object keeps its own depth; only x and y follow the cursor.
		m_worldPos.z = m_currObject.transform.position.z;

		m_currObject.transform.position = m_worldPos;

		// Outline of the footprint, drawn with Debug.DrawLine for this frame.
		var p1 = m_currElement.transform.TransformPoint(new Vector3(0,                       0));
		var p2 = m_currElement.transform.TransformPoint(new Vector3(m_currElement.sizeX * 0.05f   ,  0));
		var p3 = m_currElement.transform.TransformPoint(new Vector3(0,   -m_currElement.sizeY * 0.05f));
		var p4 = m_currElement.transform.TransformPoint(new Vector3(m_currElement.sizeX * 0.05f   ,  -m_currElement.sizeY * 0.05f));

		Debug.DrawLine(p1, p2);
		Debug.DrawLine(p2, p4);
		Debug.DrawLine(p4, p3);
		Debug.DrawLine(p3, p1);

	}

	/// <summary>
	/// Drops the carried object where it is. Objects on a block side keep the block as parent and
	/// count toward Achievement33; others are unparented. m_currObject must be set, since it is
	/// used without a null test.
	/// </summary>
	public void ResetCurrObject()
	{
		if(m_currElement)
		{
			m_currElement.SetState(GridElement.BUILDING_IDLE);

			if(!((m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_BOTTOM) || (m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_LEFT) || (m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_RIGHT) || (m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_TOP)))
				m_currObject.transform.parent = null;

			if((m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_BOTTOM) || (m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_LEFT) || (m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_RIGHT) || (m_currElement.GetMyPlacement() == GridElement.PLACEMENT_BLOCK_TOP))
				Achievement33.Progress();

			// Hide the quads that the block move showed on its mounted weapons.
			if(m_currElement.GetWeaponType() == BLOCK)
			{
				for(int i=0; i<m_objectsBlock.Count; i++)
				{
					m_objectsBlock[i].GetComponent<GridElement>().SetDrawQuad(false);
				}
			}
			
		}
		
		// Undo what SelectObject set: the mouse flag, the SelectedWeapon sorting layers and the
		// progressor layer.
		m_currObject.GetComponent<BaseWeapon>().SetWeaponInMouse(false);
		RestoreObjectSortingLayers(m_currObject);
		m_currObject.GetComponent<BaseWeapon>().ResetProgressorLayer();

		m_currObject = null;
		m_currElement = null;
		
		SetZonesVisible(false);
	}

	/// <summary>
	/// Sells the carried object; with nothing carried DeleteObject only clears null entries from
	/// the zone lists.
	/// </summary>
	public void DeleteCurrObject()
	{
		DeleteObject(m_currObject);
	}

	public void test()
	{
	}

	/// <summary>
	/// Each Create button spawns at (-13, 3), off the grid, selected and charged; Update moves the
	/// object to the cursor on the next frame.
	/// </summary>
	public void CreateMine()
	{
		CreateObject(MINE, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateRocket()
	{
		CreateObject(ROCKET, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateSpring()
	{
		CreateObject(SPRING, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateLSpring()
	{
		CreateObject(SPRING_L, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateRSpring()
	{
		CreateObject(SPRING_R, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateCrossbow()
	{
		CreateObject(CROSSBOW, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateMinigun()
	{
		CreateObject(MINIGUN, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateGun()
	{
		CreateObject(GUN, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateAxe()
	{
		CreateObject(AXE, new Quaternion(), new Vector3(-13,	3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateSaw()
	{
		CreateObjectInMousePos(SAW);
	}

	public void CreateTeleport()
	{
		CreateObject(TELEPORT, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateGravity()
	{
		CreateObject(GRAVITY, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateBlock()
	{
		CreateObject(BLOCK, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateLightning()
	{
		CreateObject(LIGHTNING, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateHOOK()
	{
		CreateObject(HOOK, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateFiregun()
	{
		CreateObjectInMousePos(FIREGUN);
	}

	public void CreateSpicke()
	{
		CreateObject(SPICKE, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateBlackhole()
	{
		CreateObject(BLACKHOLE, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateBarrel()
	{
		CreateObject(BARREL, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateDeathRay()
	{
		CreateObject(DEATHRAY, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateIce()
	{
		CreateObject(GRAVITY, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateAcid()
	{
		CreateObject(ACID, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateSawgun()
	{
		CreateObject(SAWGUN, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateStake()
	{
		CreateObject(STAKE, new Quaternion(), new Vector3(-13,  3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateThumbtack()
	{
		CreateObject(THUMBTACK, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateLaser()
	{
		CreateObject(LASER, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateZeroG()
	{
		CreateObject(ZERO_GRAVITY, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateGranatomet()
	{
		CreateObject(GRANATOMET, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateFist()
	{
		CreateObject(FIST, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateWhaterBlock()
	{
		CreateObject(WATER_POOL, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateShotgun()
	{
		CreateObject(SHOTGUN, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateMonstro()
	{
		CreateObject(MONSTRO, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateIcegun()
	{
		CreateObject(ICEGUN, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateDiscoBall()
	{
		CreateObject(DISCO, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	public void CreateMinilaser()
	{
		CreateObject(MINI_LASER, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	/// <summary>
	/// Base price by id. Ids outside 0..38, UNKNOWN_WEAPON included, throw
	/// IndexOutOfRangeException.
	/// </summary>
	public int GetCost(int type)
	{
		return m_weaponsBaseCost[type];
	}
	
	public void CreateObjectInMousePos(int type)
	{
		Vector3 pos = Input.mousePosition;
		CreateObject(type, new Quaternion(), new Vector3(-13, 3, NEW_OBJECT_POZ_Z), true, true);
	}

	/// <summary>
	/// Default facing per type: mines and disco -90 degrees, springs 90, all others 0.
	/// CheckPlacements applies it again in the center zone.
	/// </summary>
	public void UpdateBaseRotation()
	{
		m_baseRotation = new Vector3();

		switch(m_currElement.GetWeaponType())
		{
			case MINE:
				m_baseRotation = new Vector3(0,0,-90);
			break;

			case BLOCK:
				m_baseRotation = new Vector3(0,0,0);
			break;

			case HOOK:
				m_baseRotation = new Vector3(0,0,0);
			break;

			case DISCO:
				m_baseRotation = new Vector3(0,0,-90);
			break;

			case SPRING:
			case SPRING_L:
			case SPRING_R:
				m_baseRotation = new Vector3(0,0,90);
			break;

		}

		m_currObject.transform.eulerAngles = m_baseRotation;
	}

	/// <summary>
	/// Buys and spawns a weapon of the given type. Sandbox makes it free; outside a load, a
	/// shortfall blinks the money display, with a sound only outside sandbox. On success any
	/// carried object is sold first, the price is taken, the prefab is spawned with its placement
	/// mask, and the object is selected. During a game load the saved placement, scale and spin
	/// speed are restored instead of the default facing, and the object goes straight into its zone
	/// list.
	/// </summary>
	public void CreateObject(int type, Quaternion rotation, Vector3 pos, bool selectObject = true, bool takeMoney = true, int forcePlacementType = 0, Vector3 forceScale = new Vector3(), float forceRotationSpeed = 1.0f)
	{
		// Fetched here too in case this runs before Start.
		if(m_tManager == null)
		{
			m_tManager = GameObject.Find("Managers").GetComponent<TeleportManager>();
		}

		int cost = GetCost(type);
		bool hasMoney = PlayerMoney.CanBuy(cost);
		bool canBuy = false;

		if(Game.GetInSandbox())
		{
			takeMoney = false;
		}

		if(!takeMoney)
		{
			canBuy = true;
		}
		else
		if(hasMoney)
		{
			canBuy = true;
		}

		if(!GameSave.IN_LOAD_GAME)
		{
			if(!hasMoney)
			{
				m_buildingGUI.NoMoneyBlink();
				if(!Game.GetInSandbox())
				{
					UISounds.NoMoney();
				}
			}
		}

		if(!canBuy)
		{
			m_guiManager.HideWeaponPrice();
		}

		if(canBuy)
		{
			// Only one object can be carried: the old one is sold and refunded before the new
			// purchase.
			if(m_currObject != null)
			{
				DeleteObject(m_currObject);
			}

			if(!GameSave.IN_LOAD_GAME)
			{
				StopIgnoreSelection();
			}
			
			if(takeMoney)
			{
				PlayerMoney.Buy(cost);
			}
			
			GameObject newObj = null;
			
			m_needCreateNewObject = true;
			
			switch(type)
			{
				case MINE:
					newObj = Instantiate(mine_pefab, pos, rotation);
					m_placementMode = FLOOR;
					if(GameSave.GetTutorialProgress() == 1)
					{
						GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(2);
					}
				break;

				case SPRING:
					newObj = Instantiate(spring_pefab, pos, rotation);
					m_placementMode = FLOOR;
				break;

				case SPRING_L:
					newObj = Instantiate(spring_l_pefab, pos, rotation);
					m_placementMode = FLOOR;
				break;

				case SPRING_R:
					newObj = Instantiate(spring_r_pefab, pos, rotation);
					m_placementMode = FLOOR;
				break;

				case CROSSBOW:
					newObj = Instantiate(crossbow_pefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case MINIGUN:
					newObj = Instantiate(minigan_pefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case GUN:
					newObj = Instantiate(gun_pefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case AXE:
					newObj = Instantiate(axe_pefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case SAW:
					newObj = Instantiate(saw_pefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case GRAVITY:
					newObj = Instantiate(gravitygun_pefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case TELEPORT:
					// Teleports come from TeleportManager's pool; when none is available newObj
					// stays null and nothing is registered below.
					if(m_tManager.IsTeleportAvailable())
					{
						newObj = m_tManager.GetTeleport();
						newObj.transform.position = pos;
						newObj.transform.rotation = rotation;
						m_placementMode = WALLS|FLOOR|ROOF;
					}
				break;

				case BLOCK:
					newObj = Instantiate(block_pefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case LIGHTNING:					
					newObj = Instantiate(lightning_pefab, pos, rotation);
					// Lightning and mini-laser objects are also registered with their managers,
					// which DeleteObject undoes.
					LightningManager.AddLightnings(newObj.gameObject);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case HOOK:					
					newObj = Instantiate(hook_pefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case FIREGUN:
					newObj = Instantiate(firegun_prefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case ROCKET:
					newObj = Instantiate(rocket_pefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case STAKE:
					newObj 	= Instantiate(stake_pefab, pos, rotation);
					m_placementMode = WALLS|ROOF;
				break;

				case BARREL:
					newObj 	= Instantiate(barrel_pefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case SHOTGUN:
					newObj 	= Instantiate(shotgun_prefub, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case THUMBTACK:
					newObj 	= Instantiate(thumbtack_prefub, pos, rotation);
					m_placementMode = CENTER;
				break;

				case WATER_POOL:
					newObj 	= Instantiate(waterPool_prefub, pos, rotation);
					m_placementMode = CENTER;
				break;

				case FIST:
					newObj 	= Instantiate(fist_prefub, pos, rotation);
					m_placementMode = WALLS|FLOOR|ROOF;
				break;

				case DISCO:
					newObj 	= Instantiate(disco_prefub, pos, rotation);
					m_placementMode = ROOF|BLOCK_BOTTOM;
				break;

				case SAWGUN:
					newObj 	= Instantiate(sawgun_prefub, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case DEATHRAY:
					newObj 	= Instantiate(deathRay_prefub, pos, rotation);
					m_placementMode = WALLS;
				break;

				case SPICKE:
					newObj 	= Instantiate(spicke_prefub, pos, rotation);
					m_placementMode = ROOF;
				break;

				case BLACKHOLE:
					newObj 	= Instantiate(blackhole_prefub, pos, rotation);
					m_placementMode = CENTER;
				break;

				case LASER:
					newObj 	= Instantiate(laserweapon_prefub, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case ZERO_GRAVITY:
					newObj 	= Instantiate(zerogravity_prefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case GRANATOMET:
					newObj 	= Instantiate(granatomet_prefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case ACID:
					newObj 	= Instantiate(acid_prefab, pos, rotation);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;

				case MONSTRO:
					newObj 	= Instantiate(monstro_prefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case ICEGUN:
					newObj 	= Instantiate(icegun_prefab, pos, rotation);
					m_placementMode = CENTER;
				break;

				case MINI_LASER:
					newObj 	= Instantiate(minilaser_prefab, pos, rotation);
					MiniLaserManager.AddLaser(newObj.gameObject);
					m_placementMode = WALLS|BLOCK_LEFT|BLOCK_RIGHT|BLOCK_TOP|BLOCK_BOTTOM;
				break;
			}
			
			if(newObj != null)
			{
				// Weapons survive scene loads, like this grid.
				DontDestroyOnLoad(newObj);
				m_objects.Add(newObj);
				
				newObj.GetComponent<GridElement>().SetMyPlacementMode(m_placementMode);
				
				SelectObject(newObj, type, selectObject);
				
				// A new carried object must enter the area before leaving it can sell it.
				if(selectObject)
				{
					m_canDeleteCurrObjNow = false;
				}
				
				if(!GameSave.IN_LOAD_GAME)
				{
					UpdateBaseRotation();
				}				
				else
				{
					// Restoring from a save: no quad or radius, the saved placement and scale, and
					// for saw and axe the saved spin speed.
					GridElement elem = newObj.GetComponent<GridElement>();
					elem.SetDrawQuad(false);
					elem.SetMyPlacement(forcePlacementType);
					elem.SetDrawRadius(false);

					if(elem.GetWeaponType() == SAW || elem.GetWeaponType() == AXE)
					{
						newObj.GetComponent<BaseWeapon>().m_rotationSpeed = forceRotationSpeed;
					}

					newObj.transform.localScale = forceScale;
					
					switch(forcePlacementType)
					{
						case GridElement.PLACEMENT_FLOOR:
							m_objectsFloor.Add(newObj);
						break;
					
						case GridElement.PLACEMENT_R_WALL:
							m_objectsRWall.Add(newObj);
						break;

						case GridElement.PLACEMENT_L_WALL:
							m_objectsLWall.Add(newObj);
						break;

						case GridElement.PLACEMENT_CEILING:
							m_objectsRoof.Add(newObj);
						break;

						case GridElement.PLACEMENT_CENTER:
							m_objectsCenter.Add(newObj);
						break;

						// Block-side objects go in both lists, so DoClearCenter removes them too.
						case GridElement.PLACEMENT_BLOCK_LEFT:
						case GridElement.PLACEMENT_BLOCK_RIGHT:
						case GridElement.PLACEMENT_BLOCK_TOP:
						case GridElement.PLACEMENT_BLOCK_BOTTOM:
							m_objectsBlock.Add(newObj);
							m_objectsCenter.Add(newObj);
						break;
					}
				}
			}			
		}
	}

	/// <summary>
	/// Sells obj: drops it as the carried object, runs per-type cleanup, refunds its base price
	/// through DeleteObjectFromLists, and destroys it.
	/// </summary>
	public void DeleteObject(GameObject obj)
	{
		if(obj == null)
		{
			// An object destroyed elsewhere still leaves the zone lists, so the clear loops end.
			DeleteObjectFromLists(obj, true);
			return;
		}
		// Clearing the carried object first also restores its sorting layers and hides the zones.
		if(obj == m_currObject)
		{
			ResetCurrObject();
		}
		
		GridElement elem = obj.GetComponentInParent<GridElement>();

		// At tutorial progress 1 or 3, deleting a mine sets the second tutorial stage and progress
		// back to 1.
		if(GameSave.GetTutorialProgress() == 1 || GameSave.GetTutorialProgress() == 3)
		{
			if(elem.GetWeaponType() == MINE)
			{
				GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(1);
				GameSave.SetTutorialProgress2(1);
			}
		}

		if(m_tManager.IsTeleportExist() && elem.GetWeaponType() == TELEPORT)
		{
			m_tManager.RemoveTeleport(obj);
			Teleport t = obj.GetComponent<Teleport>();
			// For any teleport but the first, this charge cancels the refund DeleteObjectFromLists
			// gives below, so it returns 0; the first returns its 150.
			if(!t.IsFirst())
			{
				int cost = GetCost(elem.GetWeaponType());			
				PlayerMoney.IncDollars(-cost);
			}
			
			m_buildingGUI.EnableTeleportButton();
		}
		
		if(elem.GetWeaponType() == BLOCK)
		{
			m_buildingGUI.EnableBlockButton();

			// Everything mounted on the block is sold with it, each refunding its own price.
			DestroyObjectsOnBlock();
		}
		else
		if(elem.GetWeaponType() == DISCO)
		{
			m_buildingGUI.EnableDiscoButton();
		}
		else
		if(elem.GetWeaponType() == LIGHTNING)
		{
			Tesla tesla = obj.GetComponent<Tesla>();
			
			LightningManager.RemoveLightnings(obj);
			
			// A linked pair goes together. The partner's own refund is cancelled by the charge
			// here, so a 230 Tesla pair returns 230 in all.
			if(tesla.GetDestroyConnected() && tesla.GetConnectedPart() != null)
			{
				tesla.ResetDestroyConnected();
				DeleteObject(tesla.GetConnectedPart());
				int cost = GetCost(elem.GetWeaponType());			
				PlayerMoney.IncDollars(-cost);
			}
		}
		else
		if(elem.GetWeaponType() == MINI_LASER)
		{
			MiniLaser laser = obj.GetComponent<MiniLaser>();
			
			MiniLaserManager.RemoveLaser(obj);
			
			if(laser.GetDestroyConnected() && laser.GetConnectedPart() != null)
			{
				laser.ResetDestroyConnected();
				DeleteObject(laser.GetConnectedPart());
				int cost = GetCost(elem.GetWeaponType());			
				PlayerMoney.IncDollars(-cost);
			}
		}
		
		DeleteObjectFromLists(obj);
		
		// Destroy is deferred to the end of the frame, so obj still exists for the rest of this
		// call.
		Destroy(obj);
		
		m_canDeleteCurrObjNow = false;
		
		m_guiManager.HideWeaponPrice();
		
		UISounds.PlaySellWeapon();
		
		  // Clears every highlight quad, including those a block move drew.
		  for(int i=0; i<m_objects.Count; i++)
		  {
			m_objects[i].GetComponent<GridElement>().SetDrawQuad(false);
		  }
	}
	
	void DestroyObjectsOnBlock()
	{
		for(int i=0; i<m_objects.Count; i++)
		{
			GameObject obj = m_objects[i];
			if(obj.transform.parent == m_block.transform)
			{
				DeleteObject(obj);
				// DeleteObject removes obj from m_objects, and with it a Tesla or laser partner that
				// may sit before slot i, so the scan starts again from the first object.
				i = -1;
			}
		}
	}
	
	/// <summary>
	/// Makes obj the carried object and unparents it, so a weapon taken off the block moves freely.
	/// With doSelect it leaves the zone lists (not m_objects, so no refund), its allowed zones are
	/// shown, its sprites move to the SelectedWeapon layer and its price appears. Without doSelect
	/// it is only typed and set idle, leaving nothing carried.
	/// </summary>
	public void SelectObject(GameObject obj, int type = UNKNOWN_WEAPON, bool doSelect = true)
	{
		m_currObject = obj;
		m_currObject.transform.parent = null;
		m_currElement = obj.GetComponent<GridElement>();
		
		if(type != UNKNOWN_WEAPON)
		{
			m_currElement.SetWeaponType(type);
		}
		
		if(doSelect)
		{
			m_currElement.SetState(GridElement.BUILDING_MOVING);

			DeleteObjectFromLists(obj, true);

			SetZonesVisible(true);
			
			obj.GetComponent<BaseWeapon>().SetWeaponInMouse(true);
			
			SetObjectSortingLayerRecursively(obj, "SelectedWeapon");
			
			obj.GetComponent<BaseWeapon>().SetProgressorLayer("SelectedWeapon");
			
			int cost = m_weaponsBaseCost[m_currElement.GetWeaponType()];
			m_guiManager.ShowWeaponPrice(cost);
		}
		else
		{
			m_currElement.SetState(GridElement.BUILDING_IDLE);
			m_currObject  = null;
			m_currElement = null;
		}
	}
	
	/// <summary>
	/// Returns false if obj's collider bounds overlap any other object in m_objects, and blinks
	/// each one hit. It skips obj itself, its children, ignoreObj, pairs that both hang on the
	/// block, and everything on the block once the carried object snapped to it. It also skips
	/// blocks when the carried type may mount on a block side. hideQuad first clears the quads of
	/// all others.
	/// </summary>
	bool CheckCollisons(GameObject obj, bool hideQuad = true, GameObject ignoreObj = null)
	{
		BoxCollider2D objCollider = obj.GetComponent<BoxCollider2D>();
		
		m_placementMode = m_currElement.GetMyPlacementMode();

		int p_left    = m_placementMode & BLOCK_LEFT;
		int p_right   = m_placementMode & BLOCK_RIGHT;
		int p_top     = m_placementMode & BLOCK_TOP;
		int p_bottom  = m_placementMode & BLOCK_BOTTOM;

		// The block exemption follows m_currElement's mask, not obj's.
		bool isBlock = p_left > 0 || p_right > 0 || p_top > 0 || p_bottom > 0;

		bool result = true;

		for(int i=0; i<m_objects.Count; i++)
		{
			GameObject other = m_objects[i];

			GridElement elem = other.GetComponent<GridElement>();
			
			if(other != obj && hideQuad)
			{
				elem.SetDrawQuad(false);
			}

			if(m_addedToBock && other.transform.parent == m_block.transform)
			{
				continue;
			}

			bool bothOnBlock = false;
			if(m_block && other.transform.parent == m_block.transform && obj.transform.parent == m_block.transform)
			{
				bothOnBlock = true;
			}

			bool canCollide = true;
			if(isBlock && elem.GetWeaponType() == BLOCK)
			{
				canCollide = false;
			}
			
			if(other != obj && canCollide && other.transform.parent != obj.transform && !bothOnBlock && other != ignoreObj)
			{
				BoxCollider2D atCollider = other.GetComponent<BoxCollider2D>();
				
				if(atCollider.bounds.Intersects(objCollider.bounds))			
				{
					other.GetComponent<GridElement>().AlreadyPlacedBlink();
					result = false;
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Snaps obj to the first zone that accepts it, in the order block sides, left wall, right
	/// wall, floor, roof, center, and returns whether one did. Block sides match on the cursor, the
	/// rest on the collider touching the zone. A match may rewrite m_screenPos, rotation and
	/// mirroring, records the placement in m_currElement and adds obj to that zone's list. With
	/// deleteFromLists obj first leaves every zone list, so re-adding it each frame leaves one
	/// entry.
	/// </summary>
	bool CheckPlacements(GameObject obj, bool deleteFromLists)
	{
		BoxCollider2D objCollider = obj.GetComponent<BoxCollider2D>();
		
		//is in placement zone
		m_placementMode = m_currElement.GetMyPlacementMode();
		
		int placement = m_placementMode;

		// 0-> none
		// 1 -> floor
		// 2 -> left wall
		// 3 -> right wall
		// 4 -> roof
		// 5 -> center
		// 6 -> block left
		// 7 -> block right
		// 8 -> block top
		// 9 -> block bottom

		int p_walls   = placement & WALLS;
		int p_center  = placement & CENTER;
		int p_floor   = placement & FLOOR;
		int p_roof    = placement & ROOF;

		int p_left    = placement & BLOCK_LEFT;
		int p_right   = placement & BLOCK_RIGHT ;
		int p_top     = placement & BLOCK_TOP;
		int p_bottom  = placement & BLOCK_BOTTOM;

		if(deleteFromLists)
		{
			DeleteObjectFromLists(obj, true);
		}

		m_addedToBock = false;

		// Unparented while carried; reparented to the block only on a side match.
		if(m_block)
		{
			if(deleteFromLists)
			{
				obj.transform.parent = null;
			}
			
			// Each side fixes the screen point at a scaled offset from the side zone's position;
			// at scale 1.5 the left side gives +105 in x and -75 in y. All four sides are tested,
			// so a later match overwrites an earlier one.
			if(p_left == BLOCK_LEFT && m_blockLeft)
			{
				if(CheckCursorIn(m_blockLeft))
				{
					Vector3 screenPos = Camera.main.WorldToScreenPoint(m_blockLeft.transform.position);

					m_screenPos.x = screenPos.x + 70 * m_gameScale;
					m_screenPos.y = screenPos.y - 50 * m_gameScale;

					obj.transform.localScale = new Vector3(-1, obj.transform.localScale.y, obj.transform.localScale.z);
					obj.transform.eulerAngles = new Vector3(0,0,0);	
					
					m_currElement.SetMyPlacement(GridElement.PLACEMENT_BLOCK_LEFT);
					m_addedToBock = true;
				}
			}
			
			if(p_right == BLOCK_RIGHT && m_blockRight)
			{
				if(CheckCursorIn(m_blockRight))
				{
					Vector3 screenPos = Camera.main.WorldToScreenPoint(m_blockRight.transform.position);

					m_screenPos.x = screenPos.x - 20 * m_gameScale;
					m_screenPos.y = screenPos.y - 50 * m_gameScale;


					m_currElement.SetMyPlacement(GridElement.PLACEMENT_BLOCK_RIGHT);
					obj.transform.eulerAngles = new Vector3(0,0,0);	
					m_addedToBock = true;
				}
			}

			if(p_top == BLOCK_TOP && m_blockTop)
			{
				if(CheckCursorIn(m_blockTop))
				{
					Vector3 screenPos = Camera.main.WorldToScreenPoint(m_blockTop.transform.position);

					m_screenPos.x = screenPos.x + 50 * m_gameScale;
					m_screenPos.y = screenPos.y - 70 * m_gameScale;

					obj.transform.eulerAngles = new Vector3(0,0,90);
					
					obj.transform.eulerAngles = new Vector3(0,0,90);
					m_currElement.SetMyPlacement(GridElement.PLACEMENT_BLOCK_TOP);

					m_addedToBock = true;
				}
			}

			if(p_bottom == BLOCK_BOTTOM && m_blockBottom)
			{
				if(CheckCursorIn(m_blockBottom))
				{
					Vector3 screenPos = Camera.main.WorldToScreenPoint(m_blockBottom.transform.position);

					m_screenPos.x = screenPos.x + 50 * m_gameScale;
					m_screenPos.y = screenPos.y + 20 * m_gameScale;

					obj.transform.eulerAngles = new Vector3(0,0,-90);
					m_currElement.SetMyPlacement(GridElement.PLACEMENT_BLOCK_BOTTOM);

					m_addedToBock = true;
				}
			}

			if(m_addedToBock)
			{
				obj.transform.parent = m_block.transform;
			
				if(deleteFromLists)
				{
					m_objectsCenter.Add(obj);
					m_objectsBlock.Add(obj);
				}

				m_currElementInFixedZone = true;

				return true;
			}
		}

		// A wall pins x to the wall line from Update and asks CheckBorders to clamp y; the right
		// wall also mirrors the object.
		if(p_walls == WALLS)
		{
			bool isIncLeft = CheckIntersection(objCollider, m_leftWall);
			if(isIncLeft)
			{
				m_screenPos.x = X_CHECK_POS_1;
				
				obj.transform.eulerAngles = new Vector3(0,0,0);

				m_objectsLWall.Add(obj);
				
				m_currElement.SetMyPlacement(GridElement.PLACEMENT_L_WALL);

				m_currElementInFixedZone = true;

				m_needCheckVerticalBorder = true;

				return true;
			}

			bool isIncRight = CheckIntersection(objCollider, m_rightWall);
			if(isIncRight)
			{
				m_screenPos.x = X_CHECK_POS_2;
				
				obj.transform.localScale = new Vector3(-1, obj.transform.localScale.y, obj.transform.localScale.z);
				
				obj.transform.eulerAngles = new Vector3(0,0,0);	
				
				m_objectsRWall.Add(obj);
				
				m_currElement.SetMyPlacement(GridElement.PLACEMENT_R_WALL);

				m_currElementInFixedZone = true;

				m_needCheckVerticalBorder = true;
				
				return true;
			}
			
		}
		
		// Floor and roof pin y to their lines, turn the object by 90 or -90 degrees and ask
		// CheckBorders to clamp x.
		if(p_floor == FLOOR)
		{
			bool isIncFloor = CheckIntersection(objCollider, m_floor);
			if(isIncFloor)
			{
				m_screenPos.y = Y_CHEK_POS_1;
				
				obj.transform.eulerAngles = new Vector3(0,0,90);	
				
				m_objectsFloor.Add(obj);
				
				m_currElement.SetMyPlacement(GridElement.PLACEMENT_FLOOR);

				m_currElementInFixedZone = true;

				m_needCheckHorizontalBorder = true;
				
				return true;
			}
			
		}
		
		if(p_roof == ROOF)
		{
			bool isIncRoof = CheckIntersection(objCollider, m_roof);
			if(isIncRoof)
			{
				m_screenPos.y = Y_CHEK_POS_2;
				
				obj.transform.eulerAngles = new Vector3(0, 0, -90);	
				
				m_objectsRoof.Add(obj);
				
				m_currElement.SetMyPlacement(GridElement.PLACEMENT_CEILING);
				
				m_currElementInFixedZone = true;

				m_needCheckHorizontalBorder = true;
				
				return true;
			}
			
		}

		// The center accepts an object touching any of the three allowed areas and none of the
		// five red ones. Here list entry and the base rotation depend on deleteFromLists, while
		// the wall, floor and roof branches add to their lists either way.
		if(p_center == CENTER)
		{
			bool isIncCenter1 = CheckIntersection(objCollider, m_center1);
			bool isIncCenter2 = CheckIntersection(objCollider, m_center2);
			bool isIncCenter3 = CheckIntersection(objCollider, m_center3);

			bool isIncCenter4 = CheckIntersection(objCollider, m_center_red);
			bool isIncCenter5 = CheckIntersection(objCollider, m_center_red2);
			bool isIncCenter6 = CheckIntersection(objCollider, m_center_red3);

			bool isIncCenter7 = CheckIntersection(objCollider, m_center_red4);
			bool isIncCenter8 = CheckIntersection(objCollider, m_center_red5);
			if(isIncCenter1 || isIncCenter2 || isIncCenter3 )
			{
				if(!isIncCenter4 && !isIncCenter5 && !isIncCenter6 && !isIncCenter7 && !isIncCenter8)
				{
					if(deleteFromLists)
					{
						obj.transform.eulerAngles = m_baseRotation;
						
						m_objectsCenter.Add(obj);
					}
					
					m_currElement.SetMyPlacement(GridElement.PLACEMENT_CENTER);
					
					return true;
				}
			}
		}

		
		return false;
	}

	/// <summary>
	/// Clamps m_screenPos so an object pinned to one line stays clear of the crossing lines. The
	/// margin is sizeY*CELL_SIZE/2 plus 40 (45 at the roof), times the game scale; on floor and
	/// roof the object is turned 90 degrees, so its sizeY lies along x. With sizeY 20 and scale 1
	/// the margin is 90, so x stays at least 90 inside X_CHECK_POS_1.
	/// </summary>
	void CheckBorders()
	{
		float w = 0;
		float h = 0;

		if(m_needCheckHorizontalBorder)
		{
			w = (m_currElement.sizeY * CELL_SIZE/2 + 40) * m_gameScale + X_CHECK_POS_1;
			h = w; 

			if(m_screenPos.x < h)
			{
				m_screenPos.x = h;
			}

			w = SCREEN_WIDTH - (m_currElement.sizeY * CELL_SIZE/2 + 40) * m_gameScale - X_CHECK_POS_1;
			h = w;

			if(m_screenPos.x > h)
			{
				m_screenPos.x = h;
			}
		}

		if(m_needCheckVerticalBorder)
		{
			w = (m_currElement.sizeY * CELL_SIZE/2 + 40) * m_gameScale;
			h = Y_CHEK_POS_1 + w; 

			if(m_screenPos.y < h)
			{
				m_screenPos.y = h;
			}

			w = (m_currElement.sizeY * CELL_SIZE/2 + 45) * m_gameScale;
			h = Y_CHEK_POS_2 - w;
			
			if(m_screenPos.y > h)
			{
				m_screenPos.y = h;
			}
		}

		// The flags last one frame; CheckPlacements sets them again while the object still
		// matches.
		m_needCheckHorizontalBorder = false;
		m_needCheckVerticalBorder = false;
	}

	/// <summary>
	/// Logs the size of each object list to the console.
	/// </summary>
	public void PrintLists()
	{
		Debug.Log("--------------------");
		Debug.Log("ALL: " + m_objects.Count);
		Debug.Log("floor: " + m_objectsFloor.Count);
		Debug.Log("l wall: " + m_objectsLWall.Count);
		Debug.Log("r wall: " + m_objectsRWall.Count);
		Debug.Log("roof: " + m_objectsRoof.Count);
		Debug.Log("center: " + m_objectsCenter.Count);
		Debug.Log("--------------------");
	}
	
	/// <summary>
	/// Asks ClearScreen to clear the floor; the deletion itself is DoClearFloor.
	/// </summary>
	public void ClearFloor()
	{
		m_clearScreen.Clear(ClearScreen.CLEAR_FLOOR);
	}
	
	/// <summary>
	/// i-- makes each pass read slot 0 again. DeleteObject removes that entry, so the loop ends
	/// when the list is empty, refunding each object.
	/// </summary>
	public void DoClearFloor()
	{
		for(int i=0; i<m_objectsFloor.Count; i++)
		{
			GameObject obj = m_objectsFloor[i];
			i--;

			DeleteObject(obj);
		}

		m_objectsFloor.Clear();
	}
	
	public void ClearCeiling()
	{
		m_clearScreen.Clear(ClearScreen.CLEAR_ROOF);
	}
	
	/// <summary>
	/// Same slot-0 loop as DoClearFloor, over the roof list.
	/// </summary>
	public void DoClearCeiling()
	{
		for(int i=0; i<m_objectsRoof.Count; i++)
		{
			GameObject obj = m_objectsRoof[i];
			i--;

			DeleteObject(obj);
		}

		m_objectsRoof.Clear();
	}

	public void ClearCenter()
	{
		m_clearScreen.Clear(ClearScreen.CLEAR_CENTER);
	}
	
	/// <summary>
	/// Same slot-0 loop over the center list, which also holds block-side objects.
	/// </summary>
	public void DoClearCenter()
	{
		for(int i=0; i<m_objectsCenter.Count; i++)
		{
			GameObject obj = m_objectsCenter[i];
			i--;

			DeleteObject(obj);
		}

		m_objectsCenter.Clear();
	}
	
	/// <summary>
	/// Deletes at once, without ClearScreen, using the same slot-0 loop.
	/// </summary>
	public void ClearLeftWall()
	{
		for(int i=0; i<m_objectsLWall.Count; i++)
		{
			GameObject obj = m_objectsLWall[i];
			i--;

			DeleteObject(obj);
		}

		m_objectsLWall.Clear();
	}

	public void ClearRightWall()
	{
		for(int i=0; i<m_objectsRWall.Count; i++)
		{
			GameObject obj = m_objectsRWall[i];
			i--;

			DeleteObject(obj);
		}

		m_objectsRWall.Clear();
	}

	public void ClearWalls()
	{
		m_clearScreen.Clear(ClearScreen.CLEAR_WALLS);
	}
	
	/// <summary>
	/// Left wall first, then right wall.
	/// </summary>
	public void DoClearWalls()
	{
		ClearLeftWall();
		ClearRightWall();
	}

	public void ClearAll()
	{
		m_clearScreen.Clear(ClearScreen.CLEAR_ALL);
	}

	public void ClearAllLoadSandbox()
	{
		m_clearScreen.Clear(ClearScreen.CLEAR_LOAD_SANDBOX);
	}

	public void ClearAllLoadGame()
	{
		m_clearScreen.Clear(ClearScreen.CLEAR_LOAD_GAME);
	}
	
	/// <summary>
	/// Advances Achievement131, then clears every zone in turn; each deletion refunds.
	/// </summary>
	public void DoCLearAll()
	{
		Achievement131.Progress();

		DoClearFloor();
		DoClearCeiling();
		DoClearCenter();
		DoClearWalls();
	}

	/// <summary>
	/// With onlyPlacements false, obj is refunded its base price and also leaves m_objects; with
	/// true it only leaves the six zone lists. Remove takes out the first matching entry only.
	/// </summary>
	void DeleteObjectFromLists(GameObject obj, bool onlyPlacements = false)
	{
		if(!onlyPlacements)
		{
			GridElement elem = obj.GetComponent<GridElement>();
			
			int cost = GetCost(elem.GetWeaponType());			
			PlayerMoney.IncDollars(cost);

			m_objects.Remove(obj);
		}

		m_objectsLWall.Remove(obj);
		m_objectsRWall.Remove(obj);
		m_objectsFloor.Remove(obj);
		m_objectsCenter.Remove(obj);
		m_objectsRoof.Remove(obj);
		m_objectsBlock.Remove(obj);
	}

	/// <summary>
	/// True when the cursor, moved to B's z, lies inside B's collider bounds.
	/// </summary>
	bool CheckCursorIn(GameObject B)
	{
		Vector3 pz = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		pz.z = B.transform.position.z;

		BoxCollider2D bCollider = B.GetComponent<BoxCollider2D>();
		
		if(bCollider.bounds.Contains(pz))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True when colliderA's bounds overlap B's collider bounds.
	/// </summary>
	bool CheckIntersection(BoxCollider2D colliderA, GameObject B)
	{
		BoxCollider2D bCollider = B.GetComponent<BoxCollider2D>();
		
		if(colliderA.bounds.Intersects(bCollider.bounds))
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Shows the zones the carried object may use, or hides them all. During a load it does nothing
	/// unless forceSet. A block side is touched only if no mounted weapon already uses it, and top
	/// and bottom appear only on a level 2 block; a taken side keeps its current state.
	/// </summary>
	public void SetZonesVisible(bool flag, bool forceSet = false)
	{
		if(GameSave.IN_LOAD_GAME && !forceSet) return;

		if(flag && m_currElement)
		{
			m_placementMode = m_currElement.GetMyPlacementMode();
			
			int walls     = m_placementMode & WALLS;
			int center    = m_placementMode & CENTER;
			int floor     = m_placementMode & FLOOR;
			int roof      = m_placementMode & ROOF;

			int left      = m_placementMode & BLOCK_LEFT;
			int right     = m_placementMode & BLOCK_RIGHT;
			int top       = m_placementMode & BLOCK_TOP;
			int bottom    = m_placementMode & BLOCK_BOTTOM;

			m_leftWall.SetActive(walls > 0);
			m_rightWall.SetActive(walls > 0);
			m_center1.SetActive(center > 0);
			m_center2.SetActive(center > 0);
			m_center3.SetActive(center > 0);
			m_center_red.SetActive(center > 0);
			m_center_red2.SetActive(center > 0);
			m_center_red3.SetActive(center > 0);
			m_center_red4.SetActive(center > 0);
			m_center_red5.SetActive(center > 0);
			m_floor.SetActive(floor > 0);
			m_roof.SetActive(roof > 0);

			if(m_block != null)
			{
				if(IsBlockZoneAvaible(GridElement.PLACEMENT_BLOCK_LEFT))
				{
					m_blockLeft.SetActive( (left > 0));
				}

				if(IsBlockZoneAvaible(GridElement.PLACEMENT_BLOCK_RIGHT))
					m_blockRight.SetActive((right > 0));

				if(IsBlockZoneAvaible(GridElement.PLACEMENT_BLOCK_TOP))
					m_blockTop.SetActive((top > 0) && (m_block.GetComponent<Block>().GetLevel() == 2));

				if(IsBlockZoneAvaible(GridElement.PLACEMENT_BLOCK_BOTTOM))
					m_blockBottom.SetActive((bottom > 0) && (m_block.GetComponent<Block>().GetLevel() == 2));
			}
		}
		else
		{
			m_leftWall.SetActive(false);
			m_rightWall.SetActive(false);
			m_center1.SetActive(false);
			m_center2.SetActive(false);
			m_center3.SetActive(false);
			m_center_red.SetActive(false);
			m_center_red2.SetActive(false);
			m_center_red3.SetActive(false);
			m_center_red4.SetActive(false);
			m_center_red5.SetActive(false);
			m_floor.SetActive(false);
			m_roof.SetActive(false);

			if(m_block != null)
			{
				m_blockLeft.SetActive(false);
				m_blockRight.SetActive(false);
				m_blockTop.SetActive(false);
				m_blockBottom.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Each weapon switches to play mode on the next frame.
	/// </summary>
	public void AllWeaponsPlayMode()
	{
		for(int i = 0; i < m_objects.Count; i++)
		{
			BaseWeapon wp = m_objects[i].GetComponent<BaseWeapon>();
			wp.PlayModeOnNextFrame();
		}
	}

	public void AllWeaponsBuildingMode()
	{
		for(int i = 0; i < m_objects.Count; i++)
		{
			BaseWeapon wp = m_objects[i].GetComponent<BaseWeapon>();
			wp.BuildingMode();
		}
	}

	public void AllWeaponsFatalityWaitMode()
	{
		for(int i = 0; i < m_objects.Count; i++)
		{
			BaseWeapon wp = m_objects[i].GetComponent<BaseWeapon>();
			wp.FatalityWaitMode();
		}
	}

	public void DestroyOldCreateNewWeapons()
	{
		List <GameObject> newListWeapons = new List<GameObject>();

		for(int i = 0; i < m_objects.Count; i++)
		{
			GameObject w = m_objects[i];

			// Each weapon is cloned, its grid data copied, and the old one destroyed. The lists
			// then hold only the clones. The renamed object is the original, which is destroyed
			// in the same pass.
			GameObject clone = MonoBehaviour.Instantiate(w, w.transform.position, w.transform.rotation);
			var   elem = clone.GetComponent<GridElement>();
			elem.Init();
			elem.CopyData(w.GetComponent<GridElement>());

			// Each zone entry is swapped in place, so list order is kept.
			foreach(List<GameObject> zone in new List<GameObject>[] { m_objectsFloor, m_objectsLWall, m_objectsRWall, m_objectsRoof, m_objectsCenter, m_objectsBlock })
			{
				int k = zone.IndexOf(w);
				if(k >= 0) zone[k] = clone;
			}
			
			w.name = "w"+elem.GetWeaponType();

			DontDestroyOnLoad(clone);

			newListWeapons.Add(clone);

			MonoBehaviour.Destroy(w);
		}

		// m_objects ends up holding the clones in the original order.
		m_objects.Clear();
		m_objects = newListWeapons;
	}

	/// <summary>
	/// Stores m_objects in the regular save; the sandbox variant below stores them as sandbox
	/// objects.
	/// </summary>
	public void _SaveObjects()
	{
		GameSave.SetObjects(m_objects);
		GameSave.Save(false);
	}

	public void _SaveSandboxObjects()
	{
		GameSave.SetSandboxObjects(m_objects);
		GameSave.Save(true);
	}

	/// <summary>
	/// Destroys every weapon without refund and empties all the lists.
	/// </summary>
	public void DestroyOldWeapons()
	{
		List <GameObject> newListWeapons = new List<GameObject>();

		for(int i = 0; i < m_objects.Count; i++)
		{
			GameObject w = m_objects[i];

			DeleteObjectFromLists(w, true);
			MonoBehaviour.Destroy(w);
		}

		m_objects.Clear();
	}

	public void AllWeaponsDisableCollider()
	{
	}

	/// <summary>
	/// Registers the block and its four side zones; block placement and the zone logic use them
	/// from then on.
	/// </summary>
	public void SetBlockZones(GameObject block, GameObject leftZone,  GameObject rightZone, GameObject blockTop, GameObject blockBottom)
	{
		m_block = block;
		m_blockLeft = leftZone;
		m_blockRight = rightZone;
		m_blockTop = blockTop;
		m_blockBottom = blockBottom;
	}

	/// <summary>
	/// Entering the rotation-direction button sets the flag false; leaving it sets it true again.
	/// </summary>
	public void MouseOverChangeRotateDirrection()
	{
		m_canHideRotationB = false;
	}

	public void MouseOutChangeRotateDirrection()
	{
		m_canHideRotationB = true;
	}

	/// <summary>
	/// Flips the spin direction of the hovered axe, saw or barrel; other types, or no hover, do
	/// nothing.
	/// </summary>
	public void ChangeCurrentObjectRotation()
	{
		if(m_objectUnderMouse && m_elementUnderMouse)
		{
			switch(m_elementUnderMouse.GetWeaponType())
			{
				case AXE:
					AxeHolder axeHolder = m_objectUnderMouse.GetComponent<AxeHolder>();
					axeHolder.ChangeDirrection();

					UISounds.SwapRotationWeapon();
				break;

				case SAW:
					Saw  saw = m_objectUnderMouse.GetComponent<Saw>();
					saw.ChangeDirrection();

					UISounds.SwapRotationWeapon();
				break;

				case BARREL:
					BarrelHolder barrelHolder = m_objectUnderMouse.GetComponent<BarrelHolder>();
					barrelHolder.ChangeDirrection();

					UISounds.SwapRotationWeapon();
				break;
			}
		}
	}

	public GameObject GetBlock()
	{
		return m_block;
	}

	public bool IsCurrObjectExist()
	{
		return m_currObject != null;
	}

	/// <summary>
	/// Turns hover and click selection on; IgnoreSelection turns it off and clears the hover.
	/// </summary>
	public void StopIgnoreSelection()
	{
		m_ignoreSelection = false;
	}

	public void IgnoreSelection()
	{
		ResetSelection();
		m_ignoreSelection = true;
	}

	/// <summary>
	/// Highlights the weapons that can take rune runeId: with forFireGuns only minigun, firegun,
	/// crossbow, gun and gravity gun, otherwise all.
	/// </summary>
	public void EnterPlaceRune(int runeId, bool forFireGuns)
	{
		m_inPlaceRune = true;
		m_placeRuneId = runeId;

		for(int i=0; i<m_objects.Count; i++)
		{
			GameObject obj = m_objects[i];
			GridElement elem = obj.GetComponent<GridElement>();

			int weaponType = elem.GetWeaponType();
			
			bool highlite = true;

			if(forFireGuns)
			{
				if(weaponType == MINIGUN || weaponType == FIREGUN || weaponType == CROSSBOW || weaponType == GUN  || weaponType == GRAVITY)
				{
					highlite = true;
				}
				else
				{
					highlite = false;
				}
			}

			if(highlite)
			{
				elem.HighlightForRune();
			}
		}
	}

	/// <summary>
	/// Removes the rune from every weapon first, so it sits on one weapon only, then gives it to
	/// elem.
	/// </summary>
	public void ExitPlaceRune(GridElement elem)
	{
		RemoveRune(m_placeRuneId);
		elem.SelectRune(m_placeRuneId);
		RunesGUI.HighlightRune(m_placeRuneId, true);

		m_inPlaceRune = false;
		m_placeRuneId = 0;

		ResetPlaceRune();
	}
	
	/// <summary>
	/// Leaves rune mode: clears all quads and stops the rune cursor; RunesGUI is looked up by name
	/// each time.
	/// </summary>
	public void ResetPlaceRune()
	{
		for(int i=0; i<m_objects.Count; i++)
		{
			GridElement elem = m_objects[i].GetComponent<GridElement>();
			elem.SetDrawQuad(false);
		}
		
		m_inPlaceRune = false;

		RunesGUI runeGUI = GameObject.Find("RunesGUI").GetComponent<RunesGUI>();
		runeGUI.CursorRuneStopFollowCursor();
	}

	public void RemoveRune(int id)
	{
		for(int i=0; i<m_objects.Count; i++)
		{
			GridElement elem = m_objects[i].GetComponent<GridElement>();
			elem.RemoveRune(id);
		}
	}

	public float GetGameScale()
	{
		return m_gameScale;
	}

	public void SetDisco(GameObject d)
	{
		m_disco = d;
	}

	public GameObject GetDisco()
	{
		return m_disco;
	}

	public void TrySellSelectedWeapon()
	{
		if(m_currObject)
		{
			DeleteObject(m_currObject);
		}
	}

	/// <summary>
	/// Records each sprite's layer and moves the whole hierarchy to layer name. It clears the
	/// previous record, so RestoreObjectSortingLayers must run for one object before another is
	/// recorded.
	/// </summary>
	public void SetObjectSortingLayerRecursively(GameObject obj, string name)
	{
		m_currObjectLayers.Clear();
		m_currObjectSprites.Clear();

		SetSortingLayerRecursively(obj, name);
	}

	public void SetSortingLayerRecursively(GameObject obj, string name)
	{
		SpriteRenderer r = obj.GetComponent<SpriteRenderer>();

		if(r != null)
		{
			m_currObjectLayers.Add(r.sortingLayerName);
			m_currObjectSprites.Add(r);
			
			if(r.sortingLayerName == "Weapons1Front")
			{
				// Sprites on this layer are raised by 100 while held. RestoreSortingLayerRecursively
				// takes off the same 100, so both numbers must stay equal.
				r.sortingOrder += 100;
			}
			
			r.sortingLayerName = name;
		}

		// Children are visited depth first, so the recorded order follows the hierarchy.
		foreach(Transform child in obj.transform)
		{
			SetSortingLayerRecursively(child.gameObject, name);
		}
	}

	/// <summary>
	/// Puts back the layers recorded for the last object, then forgets them.
	/// </summary>
	public void RestoreObjectSortingLayers(GameObject obj)
	{
		m_currSprLayerId = 0;

		RestoreSortingLayerRecursively(obj);

		m_currObjectLayers.Clear();
		m_currObjectSprites.Clear();
	}

	/// <summary>
	/// Works from the recorded lists, not from obj's hierarchy, and takes back the +100 order on
	/// Weapons1Front.
	/// </summary>
	public void RestoreSortingLayerRecursively(GameObject obj)
	{
		for(int i=0; i<m_currObjectSprites.Count; i++)
		{
			m_currObjectSprites[i].sortingLayerName = m_currObjectLayers[i];
	
			if(m_currObjectLayers[i] == "Weapons1Front")
				m_currObjectSprites[i].sortingOrder -= 100;	
		}
	}

	/// <summary>
	/// Applies a new level to every placed weapon of weaponType; left and right springs count as
	/// SPRING.
	/// </summary>
	public void UpdateWeaponslevel(int weaponType, int lvl)
	{
		for(int i=0; i<m_objects.Count; i++)
		{
			GridElement elem = m_objects[i].GetComponent<GridElement>();
			int elemType = elem.GetWeaponType();
			if(elemType == SPRING_L || elemType == SPRING_R)
			{
				elemType = SPRING;
			}


			if(elemType == weaponType)
			{
				BaseWeapon weapon = m_objects[i].GetComponent<BaseWeapon>();
				weapon.InitLevel(lvl);
			}
		}
	}

	/// <summary>
	/// Collects the Monstro component of each weapon that has one.
	/// </summary>
	public List <Monstro> GetAllMonsters()
	{
		List <Monstro> monsters = new List<Monstro>();

		for(int i=0; i<m_objects.Count; i++)
		{
			GameObject obj = m_objects[i];
			Monstro m = obj.GetComponent<Monstro>();

			if(m)
			{
				monsters.Add(m);
			}
		}

		return monsters;
	}

	/// <summary>
	/// Puts every block-mounted weapon back under the block; SelectObject leaves objects
	/// unparented, including those created during a load.
	/// </summary>
	public void SetOnblockObjectParentToBlock()
	{
		if(m_block != null)
		{
			for(int i=0; i<m_objectsBlock.Count; i++)
			{
				m_objectsBlock[i].transform.parent = m_block.transform;
			}
		}
	}


	/// <summary>
	/// A block side is free while no mounted weapon's placement equals zone.
	/// </summary>
	bool IsBlockZoneAvaible(int zone)
	{
		for(int i=0; i<m_objectsBlock.Count; i++)
		{
			GridElement elem = m_objectsBlock[i].GetComponent<GridElement>();

			if(elem.GetMyPlacement() == zone)
			{
				return false;	
			}		
		}

		return true;
	}
}
