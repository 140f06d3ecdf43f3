/*
 * Drives the building-mode weapon palette: four category panels with tab buttons, a clear-zones
 * panel, and the start and clear button animations. Start finds every part by child name, unlocks
 * only the mine, syncs button states and subscribes to language changes. Per-weapon state lives in
 * two arrays indexed by weapon id. UpdateOpenedWeapons turns newly enabled buttons into "new"
 * flags, the Show*Blink methods push those flags onto per-button and per-tab animators, and
 * DontBlinkAsNewAnymore clears one flag and recomputes the tab indicators. Switching tabs is
 * refused while the placement grid reports a current object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingGUI : MonoBehaviour
{
	private GameObject	m_clearZonesPanel;

	private GameObject	m_fireguns;
	private GameObject	m_explosives;
	private GameObject	m_meleeweapons;
	private GameObject	m_other;

	private Animator	m_firegunsAnim;
	private Animator	m_startGameAnim;
	private Animator	m_clearAnim;

	private SoundManager m_soundManager;

	private Button		m_bFireguns;
	private Button		m_bExplosives;
	private Button		m_bMeleeweapons;
	private Button		m_bOther;

	private WeaponInfo 	m_weaponInfo;

	private Text		m_categoryName;
	private Animator	m_categoryInfoAnim;

	private Button 	m_teleport;
	private Button 	m_block;
	private Button	m_disco;

	private PlacementGrid p_grid;

	/// <summary>
	/// Indexed by weapon id (a BuildingGun value cast to int) and sized TOTAL_WEAPONS, so every
	/// WeaponButton.m_weaponId in the panels must be below that count.
	/// </summary>
	private bool[]		m_gunsOpened = new bool[PlacementGrid.TOTAL_WEAPONS];
	/// <summary>
	/// Set only by UpdateOpenedWeapons when an opened weapon's button was still non-interactable,
	/// and cleared one id at a time by DontBlinkAsNewAnymore.
	/// </summary>
	private bool[]		m_gunsNeedToBlink = new bool[PlacementGrid.TOTAL_WEAPONS];

	void Start()
	{
		// Every lookup here is by child name; if a name does not match, Find returns null and the
		// following .gameObject or GetComponent throws.
		m_clearZonesPanel 		= transform.Find ("ClearZonesPanel").gameObject;

		m_explosives 			= transform.Find ("explosives").gameObject;
		m_fireguns 				= transform.Find ("fireguns").gameObject;
		m_firegunsAnim 			= transform.Find ("b_fireguns").GetComponent <Animator>();
		m_startGameAnim 		= transform.Find ("b_StartGame").GetComponent <Animator>();
		m_clearAnim 			= transform.Find ("_ClearZones").GetComponent<Animator>();
		m_meleeweapons 			= transform.Find ("meleeweapons").gameObject;
		m_other 				= transform.Find ("other").gameObject;

		m_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		m_categoryName = transform.Find("CategoryInfo").Find("name").GetComponent <Text>();
		m_categoryInfoAnim = transform.Find("CategoryInfo").GetComponent <Animator>();

		m_bFireguns = transform.Find ("b_fireguns").GetComponent <Button>();
		m_bExplosives = transform.Find ("b_exposives").GetComponent <Button>();
		m_bMeleeweapons = transform.Find ("b_meleeweapons").GetComponent <Button>();
		m_bOther = transform.Find ("b_other").GetComponent <Button>();

		// The clear-zones panel starts hidden until ShowClearZones is called.
		SetClearZonesActive (false);

		m_block = transform.Find ("other").Find ("b_block").GetComponent<Button>();
		m_disco = transform.Find ("other").Find ("b_discoBall").GetComponent<Button>();
		m_teleport = transform.Find ("other").Find ("b_teleport").GetComponent<Button>();

		p_grid			= GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid>();
		m_weaponInfo 	= GameObject.Find ("WeaponInfo").GetComponent <WeaponInfo>();

		// p_grid must already be assigned at this point because ShowExplosives queries it.
		// ShowExplosives only opens the panel when the grid has no current object; otherwise every
		// panel stays hidden after HideAllWeaponsTabs.
		HideAllWeaponsTabs();
		ShowExplosives();

		for(int i = 0; i < PlacementGrid.TOTAL_WEAPONS; i++)
		{
			m_gunsOpened[i] = false;
			m_gunsNeedToBlink[i] = false;
		}
		// After the reset the mine is the only unlocked weapon.
		m_gunsOpened[(int)BuildingGun.MINE] = true;

		// Upgrade locks are refreshed here directly because the call below passes updateUpgrades
		// false. Its addBlink false keeps the starting mine from being flagged as new.
		GameObject.Find("Canvas").GetComponent < GUIManager >().GetUpgradesGUI().UpdateButtonsLocks();
		UpdateOpenedWeapons(false, false);

		// UpdateText reruns on each language change, so the clear-zone labels follow the current
		// language.
		Localization.Instance.OnChangeLang += UpdateText;
		UpdateText();
	}

	/// <summary>
	/// Rewrites the text of the five clear-zone buttons from their localization keys; each button
	/// needs a child named "Text" holding a Text component.
	/// </summary>
	private void UpdateText()
	{
		m_clearZonesPanel.transform.Find("Clear_all").Find("Text").GetComponent<Text>().text = Localization.GetText("all_zones", Language.NULL);
		m_clearZonesPanel.transform.Find("Clear_walls").Find("Text").GetComponent<Text>().text = Localization.GetText("walls_text", Language.NULL);
		m_clearZonesPanel.transform.Find("Clear_center").Find("Text").GetComponent<Text>().text = Localization.GetText("center_text", Language.NULL);
		m_clearZonesPanel.transform.Find("Clear_ceiling").Find("Text").GetComponent<Text>().text = Localization.GetText("roof_text", Language.NULL);
		m_clearZonesPanel.transform.Find("Clear_floor").Find("Text").GetComponent<Text>().text = Localization.GetText("floor_text", Language.NULL);
	}

	/// <summary>
	/// Walks every child of the explosives panel; each child needs a WeaponButton and an "avaible"
	/// child with an Animator. Flagged buttons get "new" set true unless onlyCheckCategoryButton is
	/// set. The tab's "new" bool is set to whether any child is flagged, so the tab indicator is
	/// also switched off once none are. Example: children with ids flagged false and true set the
	/// tab to true. Per-button "new" is never set false here.
	/// </summary>
	public void ShowExplosivesBlink( bool onlyCheckCategoryButton = false )
	{
		bool result = false;
		GameObject weaponButton = null;
		for( int i = 0; i < m_explosives.transform.childCount; i++ )
		{
			weaponButton = m_explosives.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;
			
			if( m_gunsNeedToBlink[ id ] )
			{
				if( !onlyCheckCategoryButton )
					weaponButton.transform.Find("avaible").GetComponent<Animator>().SetBool("new", true);
				result = true;
			}
		}
		m_bExplosives.transform.Find("avaible").GetComponent<Animator>().SetBool("new", result);
	}

	/// <summary>
	/// Same procedure as ShowExplosivesBlink, applied to the fireguns panel and its tab.
	/// </summary>
	public void ShowFiregunsBlink( bool onlyCheckCategoryButton = false )
	{
		bool result = false;
		GameObject weaponButton = null;
		for( int i = 0; i < m_fireguns.transform.childCount; i++ )
		{
			weaponButton = m_fireguns.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;
			
			if( m_gunsNeedToBlink[ id ] )
			{
				if( !onlyCheckCategoryButton )
					weaponButton.transform.Find("avaible").GetComponent<Animator>().SetBool("new", true);
				result = true;
			}
		}
		m_bFireguns.transform.Find("avaible").GetComponent<Animator>().SetBool("new", result);
	}

	/// <summary>
	/// Same procedure as ShowExplosivesBlink, applied to the melee panel and its tab.
	/// </summary>
	public void ShowMeleeWeaponsBlink( bool onlyCheckCategoryButton = false )
	{
		bool result = false;
		GameObject weaponButton = null;
		for( int i = 0; i < m_meleeweapons.transform.childCount; i++ )
		{
			weaponButton = m_meleeweapons.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;
			
			if( m_gunsNeedToBlink[ id ] )
			{
				if( !onlyCheckCategoryButton )
					weaponButton.transform.Find("avaible").GetComponent<Animator>().SetBool("new", true);
				result = true;
			}
		}
		m_bMeleeweapons.transform.Find("avaible").GetComponent<Animator>().SetBool("new", result);
	}

	/// <summary>
	/// Same procedure as ShowExplosivesBlink, applied to the "other" panel and its tab.
	/// </summary>
	public void ShowOtherWeaponsBlink( bool onlyCheckCategoryButton = false )
	{
		bool result = false;
		GameObject weaponButton = null;
		for( int i = 0; i < m_other.transform.childCount; i++ )
		{
			weaponButton = m_other.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;
			
			if( m_gunsNeedToBlink[ id ] )
			{
				if( !onlyCheckCategoryButton )
					weaponButton.transform.Find("avaible").GetComponent<Animator>().SetBool("new", true);
				result = true;
			}
		}
		m_bOther.transform.Find("avaible").GetComponent<Animator>().SetBool("new", result);
	}

	/// <summary>
	/// Makes each button's interactable state match m_gunsOpened. The button's current interactable
	/// value serves as the previous unlock state, which is why the check comes before the
	/// assignment. Example: after OpenWeapon marks the crossbow opened, its still-disabled button
	/// gets a blink flag and is then enabled. A second call finds it already interactable and adds
	/// no flag.
	/// </summary>
	public void UpdateOpenedWeapons( bool updateUpgrades = true, bool addBlink = true )
	{
		GameObject weaponButton = null;

		for( int i = 0; i < m_explosives.transform.childCount; i++ )
		{
			weaponButton = m_explosives.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;

			// A weapon becomes "new" only on the transition from disabled to opened, and only when
			// addBlink is set.
			if( m_gunsOpened[id] && (!weaponButton.GetComponent < Button >().interactable) && addBlink )
			{
				m_gunsNeedToBlink[id] = true;
			}

			weaponButton.GetComponent < Button >().interactable = m_gunsOpened[id];
		}

		for( int i = 0; i < m_fireguns.transform.childCount; i++ )
		{
			weaponButton = m_fireguns.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;

			if( m_gunsOpened[id] && (!weaponButton.GetComponent < Button >().interactable) && addBlink )
			{
				m_gunsNeedToBlink[id] = true;
			}
			weaponButton.GetComponent < Button >().interactable = m_gunsOpened[id];
		}

		for( int i = 0; i < m_meleeweapons.transform.childCount; i++ )
		{
			weaponButton = m_meleeweapons.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;

			if( m_gunsOpened[id] && (!weaponButton.GetComponent < Button >().interactable) && addBlink )
			{
				m_gunsNeedToBlink[id] = true;
			}

			weaponButton.GetComponent < Button >().interactable = m_gunsOpened[id];
		}

		for( int i = 0; i < m_other.transform.childCount; i++ )
		{
			weaponButton = m_other.transform.GetChild(i).gameObject;
			int id = weaponButton.GetComponent < WeaponButton >().m_weaponId;

			// In this panel anotherCheck is true when the item may still be placed. The block,
			// disco and teleport items are forced non-interactable while one already exists, and
			// they get no blink flag then.
			bool anotherCheck = true;
			if( id == (int)BuildingGun.BLOCK )
			{
				GameObject block = GameObject.Find( "PlacementGrid" ).GetComponent<PlacementGrid>().GetBlock();
				if( block != null )
				{
					anotherCheck = false;
				}
			}

			if( id == (int)BuildingGun.DISCO )
			{
				GameObject disco = GameObject.Find( "PlacementGrid" ).GetComponent<PlacementGrid>().GetDisco();
				if( disco != null )
				{
					anotherCheck = false;
				}
			}

			if( id == (int)BuildingGun.TELEPORT )
			{
				// For the teleport, anotherCheck is the negation of
				// TeleportManager.IsTeleportExist on the "Managers" object.
				anotherCheck = !GameObject.Find( "Managers" ).GetComponent<TeleportManager>().IsTeleportExist();
			}

			if( m_gunsOpened[id] && (!weaponButton.GetComponent < Button >().interactable) && addBlink && anotherCheck )
			{
				m_gunsNeedToBlink[id] = true;
			}

			// An existing single-instance item keeps its button disabled even when the weapon is
			// opened.
			if( anotherCheck )
				weaponButton.GetComponent < Button >().interactable = m_gunsOpened[id];
			else
				weaponButton.GetComponent < Button >().interactable = false;
		}

		// With updateUpgrades set, the upgrades GUI recomputes its button locks from the new
		// unlock state.
		if( updateUpgrades )		
			GameObject.Find("Canvas").GetComponent < GUIManager >().GetUpgradesGUI().UpdateButtonsLocks();
	}

	private void SetClearZonesActive(bool flag)
	{
		m_clearZonesPanel.SetActive(flag);
	}

	/// <summary>
	/// While the panel is open, the grid is told to ignore selection; HideClearZones undoes both,
	/// so the two calls should stay paired.
	/// </summary>
	public void ShowClearZones()
	{
		SetClearZonesActive(true);
		p_grid.IgnoreSelection();
	}
	
	public void HideClearZones()
	{
		SetClearZonesActive(false);
		p_grid.StopIgnoreSelection();
	}

	/// <summary>
	/// The Enable and Disable pairs set these buttons directly. The next UpdateOpenedWeapons call
	/// overwrites them from the unlock state and the existence checks.
	/// </summary>
	public void DisableBlockButton()
	{
		m_block.interactable = false;
	}

	/// <summary>
	/// This does not check whether the block is opened.
	/// </summary>
	public void EnableBlockButton()
	{
		m_block.interactable = true;
	}

	public void DisableDiscoButton()
	{
		m_disco.interactable = false;
	}

	public void EnableDiscoButton()
	{
		m_disco.interactable = true;
	}

	public void DisableTeleportButton()
	{
		m_teleport.interactable = false;
	}

	public void EnableTeleportButton()
	{
		m_teleport.interactable = true;
	}

	/// <summary>
	/// Fires the "need_show" trigger on the category info, re-enables all four tabs and calls
	/// OnPointerExit(null) on each to drop any hover visuals, then deactivates every panel. Each
	/// Show* method then disables its own tab, so the active tab cannot be clicked again.
	/// </summary>
	public void HideAllWeaponsTabs()
	{
    	m_categoryInfoAnim.SetTrigger("need_show");

    	m_bMeleeweapons.interactable = true;
		m_bExplosives.interactable = true;
		m_bFireguns.interactable = true;
		m_bOther.interactable = true;

		m_bMeleeweapons.OnPointerExit(null);
		m_bExplosives.OnPointerExit(null);
		m_bFireguns.OnPointerExit(null);
		m_bOther.OnPointerExit(null);

		m_fireguns.SetActive(false);
		m_meleeweapons.SetActive(false);
		m_explosives.SetActive(false);
		m_other.SetActive(false);
	}

	/// <summary>
	/// Does nothing while the grid holds a current object. Otherwise it opens the fireguns panel,
	/// labels it, plays the category sound and updates both the per-button and tab "new"
	/// indicators.
	/// </summary>
	public void ShowFireguns()
	{
		if( !p_grid.IsCurrObjectExist() )
		{
			HideAllWeaponsTabs();
			m_fireguns.SetActive(true);
			m_bFireguns.interactable = false;
			m_categoryName.text = Localization.GetText("fireguns", Language.NULL);
			UISounds.PlayGuiCategory();

			ShowFiregunsBlink(false);
		}
	}

	/// <summary>
	/// Same sequence as ShowFireguns, for the melee panel.
	/// </summary>
	public void ShowMelee()
	{
		if( !p_grid.IsCurrObjectExist() )
		{
			HideAllWeaponsTabs();
			m_meleeweapons.SetActive(true);
			m_bMeleeweapons.interactable = false;
			m_categoryName.text = Localization.GetText("melee", Language.NULL);
			UISounds.PlayGuiCategory();

			ShowMeleeWeaponsBlink(false);
		}
	}

	/// <summary>
	/// Same sequence as ShowFireguns, for the explosives panel; Start uses it to pick the initial
	/// tab.
	/// </summary>
	public void ShowExplosives()
	{
		if( !p_grid.IsCurrObjectExist() )
		{
			HideAllWeaponsTabs();
			m_explosives.SetActive(true);
			m_bExplosives.interactable = false;
			m_categoryName.text = Localization.GetText("explotions", Language.NULL);
			UISounds.PlayGuiCategory();

			ShowExplosivesBlink(false);
		}
	}

	/// <summary>
	/// Same sequence as ShowFireguns, for the "other" panel.
	/// </summary>
	public void ShowOther()
	{
		if( !p_grid.IsCurrObjectExist() )
		{
			HideAllWeaponsTabs();
			m_other.SetActive(true);
			m_bOther.interactable = false;
			m_categoryName.text = Localization.GetText("miscellaneous", Language.NULL);
			UISounds.PlayGuiCategory();

			ShowOtherWeaponsBlink(false);		
		}
	}	

	/// <summary>
	/// id must lie within TOTAL_WEAPONS. Marking the weapon opened and resyncing also refreshes the
	/// upgrade locks; newWeaponBlink decides whether the button is flagged as new.
	/// </summary>
	public void OpenWeapon( int id, bool newWeaponBlink = true )
	{
		m_gunsOpened[id] = true;
		UpdateOpenedWeapons( true, newWeaponBlink );
	}

	/// <summary>
	/// Maps a weapon id to its localized name; an id matching no case returns an empty string.
	/// </summary>
	public string GetWeaponNameById( int id )
	{
		string weaponName = string.Empty;

		switch( id )
		{
		case (int)BuildingGun.MINE:		weaponName = Localization.GetText( "mine", Language.NULL );
										break;

		case (int)BuildingGun.SPRING:	weaponName = Localization.GetText( "spring", Language.NULL );
										break;
		case (int)BuildingGun.SPRING_L:	weaponName = Localization.GetText( "spring_l", Language.NULL );
										break;
		case (int)BuildingGun.SPRING_R:	weaponName = Localization.GetText( "spring_r", Language.NULL );
										break;
		case (int)BuildingGun.CROSSBOW: weaponName = Localization.GetText( "crossbow", Language.NULL );
										break;
		case (int)BuildingGun.MINIGUN: 	weaponName = Localization.GetText( "minigun", Language.NULL );
										break;
		case (int)BuildingGun.GUN: 		weaponName = Localization.GetText( "gun", Language.NULL );
										break;
		case (int)BuildingGun.GRAV_GUN:	weaponName = Localization.GetText( "gravity_gun", Language.NULL );
										break;
		case (int)BuildingGun.TELEPORT:	weaponName = Localization.GetText( "teleport", Language.NULL );
										break;
		case (int)BuildingGun.AXE: 		weaponName = Localization.GetText( "axe", Language.NULL );
										break;
		case (int)BuildingGun.SAW: 		weaponName = Localization.GetText( "saw", Language.NULL );
										break;
		case (int)BuildingGun.BLOCK: 	weaponName = Localization.GetText( "block", Language.NULL );
										break;

		case (int)BuildingGun.HOOK: 	weaponName = Localization.GetText( "hook", Language.NULL );
										break;

		case (int)BuildingGun.LIGHTNING:weaponName = Localization.GetText( "lightning", Language.NULL );
										break;

		case (int)BuildingGun.FIREGUN: 	weaponName = Localization.GetText( "firegun", Language.NULL );
										break;

		case (int)BuildingGun.ROCKET: 	weaponName = Localization.GetText( "rocket", Language.NULL );
										break;

		case (int)BuildingGun.STAKE: 	weaponName = Localization.GetText( "stake", Language.NULL );
										break;

		case (int)BuildingGun.BARREL: 	weaponName = Localization.GetText( "barrel", Language.NULL );
										break;

		case (int)BuildingGun.SHOTGUN: 	weaponName = Localization.GetText( "shotgun", Language.NULL );
										break;

		case (int)BuildingGun.WATER: 	weaponName = Localization.GetText( "water", Language.NULL );
										break;

		case (int)BuildingGun.DISCO: 	weaponName = Localization.GetText( "disco", Language.NULL );
										break;

		case (int)BuildingGun.SAW_GUN: 	weaponName = Localization.GetText( "sawgun", Language.NULL );
										break;

		case (int)BuildingGun.DEATH_RAY:weaponName = Localization.GetText( "deathray", Language.NULL );
										break;
		
		case (int)BuildingGun.SPIKE: 	weaponName = Localization.GetText( "spike", Language.NULL );
										break;

		case (int)BuildingGun.BLACK_HOLE: 	weaponName = Localization.GetText( "blackhole", Language.NULL );
										break;

		case (int)BuildingGun.LASER: 	weaponName = Localization.GetText( "laser", Language.NULL );
										break;

		case (int)BuildingGun.ZERO_GRAV: 	weaponName = Localization.GetText( "zero_gravity", Language.NULL );
										break;

		case (int)BuildingGun.GRANATOMET: 	weaponName = Localization.GetText( "granatomet", Language.NULL );
										break;

		case (int)BuildingGun.ACID: 	weaponName = Localization.GetText( "acid", Language.NULL );
										break;

		case (int)BuildingGun.MONSTRO: 	weaponName = Localization.GetText( "monstro", Language.NULL );
										break;

		case (int)BuildingGun.ICE_GUN: 	weaponName = Localization.GetText( "icegun", Language.NULL );
										break;
		case (int)BuildingGun.MINI_LASER: 	weaponName = Localization.GetText( "mini_laser", Language.NULL );
										break;

		}

		return weaponName;
	}

	/// <summary>
	/// Hiding the start button also hides the clear button, which closes the clear-zones panel and
	/// ends the grid's selection ignore.
	/// </summary>
	public void HideStartGame()
	{
		m_startGameAnim.SetBool("hiden", true);
		HideClearButton();
	}

	/// <summary>
	/// Shows both buttons again but does not reopen the clear-zones panel.
	/// </summary>
	public void ShowStartGame()
	{
		m_startGameAnim.SetBool("hiden", false);
		ShowClearButton();
	}

	public void HideClearButton()
	{
		HideClearZones();		
		m_clearAnim.SetBool("hiden", true);
	}

	public void ShowClearButton()
	{
		m_clearAnim.SetBool("hiden", false);
	}

	public void NoMoneyBlink()
	{
		// Uses the Animator on the WeaponInfo object found in Start.
		m_weaponInfo.GetComponent<Animator>().SetTrigger("no_money");
	}

	public bool IsWeaponOpened( int id )
	{
		// id must lie within TOTAL_WEAPONS or the array access throws.
		return m_gunsOpened[id];
	}

	/// <summary>
	/// Clears one flag, then calls all four blink methods with onlyCheckCategoryButton true. Only
	/// the tab indicators are recomputed, so a tab turns off once none of its weapons remain
	/// flagged.
	/// </summary>
	public void DontBlinkAsNewAnymore( int id )
	{
		m_gunsNeedToBlink[id] = false;
		ShowExplosivesBlink(true);
		ShowFiregunsBlink(true);
		ShowMeleeWeaponsBlink(true);
		ShowOtherWeaponsBlink(true);
	}

}
