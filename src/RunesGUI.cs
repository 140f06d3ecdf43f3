/*
 * Runs a rune-loadout panel with two slots and a picker of ten runes. Show builds the panel on
 * first use, then displays the slots. SelectRuneSlot1 or 2 chooses the slot being edited and opens
 * the picker, and a SelectRune handler fills that slot, taking any rune it held off the
 * PlacementGrid. Hide sends both slot ids to BaseGUI. A separate cursor rune can follow the mouse
 * each frame, and the name and description texts show localized rune info.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RunesGUI : MonoBehaviour {
	BaseGUI m_baseGUI;

	SelectedRune m_runeSlot1;
	SelectedRune m_runeSlot2;
	/// <summary>
	/// Slot being edited. It is set only by SelectRuneSlot1 or 2, and SelectRune needs it set
	/// first.
	/// </summary>
	SelectedRune m_currSlot;
	PlacementGrid m_grid;

	GameObject m_baseHolder;
	GameObject m_slotsHolder;
	GameObject m_runesHolder;
	GameObject m_cursorRune;
	BaseRune m_baseCursorRune;
	bool m_runeFollowCursor;

	List<BaseRune> m_runes = new List<BaseRune>();


	Text m_runeName;
	Text m_runeDescription;

	bool m_inited;
	/// <summary>
	/// Runs once, from the first Show. Its closing Hide(true) hides everything without reporting
	/// slots to BaseGUI, and Show then turns the slots back on.
	/// </summary>
	void Init(){
		//parent holder
		Transform holder = transform.Find("holder");

		//other
		m_baseGUI = GameObject.Find("BaseGUI").GetComponent<BaseGUI>(); 
		m_cursorRune = transform.Find("cursor_rune").gameObject;
		m_baseCursorRune = m_cursorRune.GetComponent<BaseRune>();
		m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

		//holders	
		m_baseHolder = transform.Find("base_holder").gameObject;
		m_slotsHolder = transform.Find("slots_holder").gameObject;
		m_runesHolder = transform.Find("runes_holder").gameObject;

		m_runeName = m_baseHolder.transform.Find("name").GetComponent<Text>();
		m_runeDescription = m_baseHolder.transform.Find("description").GetComponent<Text>();

		m_runeSlot1 = m_slotsHolder.transform.Find("rune_1").GetComponent<SelectedRune>();
		m_runeSlot2 = m_slotsHolder.transform.Find("rune_2").GetComponent<SelectedRune>();

		m_runesHolder.SetActive(false);
		m_runeFollowCursor = false;

		// Child names rune1 to rune10 map to list indexes 0 to 9, which is why SelectRune reads
		// m_runes[id-1].
		for(int i = 1 ; i <= 10 ; i ++){
			string name = "rune" + i;
			BaseRune rune = m_runesHolder.transform.Find(name).GetComponent<BaseRune>();
			rune.Init();
			m_runes.Add(rune);
		}

		gameObject.SetActive(true);
		Hide(true);
	}

	public void DisableAllRunes(){
		for(int i = 0 ; i < m_runes.Count ; i ++){
			m_runes[i].Off();
		}
	}

	public void EnableAllRunes(){
		for(int i = 0 ; i < m_runes.Count ; i ++){
			m_runes[i].On();
		}
	}

	void ShowSelectRunes(){
		m_runesHolder.SetActive(true);
		m_slotsHolder.SetActive(false);
	}
	void ShowRuneSlots(){
		m_runesHolder.SetActive(false);
		m_slotsHolder.SetActive(true);
	}
	public void SelectRuneSlot1(){
		ShowSelectRunes();
		EnableAllRunes();
		m_currSlot = m_runeSlot1;
	}
	public void SelectRuneSlot2(){
		ShowSelectRunes();
		EnableAllRunes();
		m_currSlot = m_runeSlot2;
	}

	public void SelectRune1(){
		SelectRune(1);
	}
	public void SelectRune2(){	    
		SelectRune(2);
	}
	public void SelectRune3(){
		SelectRune(3);
	}
	public void SelectRune4(){
		SelectRune(4);
	}
	public void SelectRune5(){
		SelectRune(5);
	}
	public void SelectRune6(){
		SelectRune(6);
	}
	public void SelectRune7(){
		SelectRune(7);
	}
	public void SelectRune8(){
		SelectRune(8);
	}
	public void SelectRune9(){
		SelectRune(9);
	}
	public void SelectRune10(){
		SelectRune(10);
	}
	public void SelectRune11(){
		SelectRune(11);
	}
	public void SelectRune12(){
		SelectRune(12);
	}
	public void SelectRune13(){
		SelectRune(13);
	}
	public void SelectRune14(){
		SelectRune(14);
	}
	public void SelectRune15(){
		SelectRune(15);
	}



	/// <summary>
	/// Finds both GUIs by object name on every call, so highlighting reaches this panel's slots and
	/// BaseGUI from any caller.
	/// </summary>
	static public void HighlightRune(int id, bool flag){
		GameObject.Find("RunesGUI").GetComponent<RunesGUI>()._LocalHighlightRune(id, flag);
		GameObject.Find("BaseGUI").GetComponent<BaseGUI>().HighlightRune(id, flag);
	}

	/// <summary>
	/// Example: the current slot holds rune 3 and rune 5 is picked. Rune 3 leaves the grid, and
	/// m_runes[2] is deselected and unhighlighted. Then all runes are disabled, the slot takes 5,
	/// m_runes[4] is marked selected and the slot view returns.
	/// </summary>
	void SelectRune(int id){
		//if this slot has a rune selected - remove it from grid
		int currSlotId = m_currSlot.GetId();
		// An id above zero is treated as a rune already placed in this slot.
		if(currSlotId > 0){
			GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().RemoveRune(currSlotId);
			m_runes[currSlotId - 1].Deselect();
			HighlightRune(currSlotId, false);
		}

		DisableAllRunes();
		m_currSlot.SelectRune(id);
		m_runes[id-1].Select();
		ShowRuneSlots();

	}

	void Update(){
		if(m_runeFollowCursor){
			RuneFollowCursor();
		}
	}

	public void Show(){
		if(!m_inited){
			Init();
			m_inited = true;
		}
		m_baseHolder.SetActive(true);
		m_runesHolder.SetActive(false);
		m_slotsHolder.SetActive(true);
	}
	public void Hide(bool ignoreSelect = false){
		// Before Init the slots are null, so nothing is reported; ignoreSelect also skips the
		// report.
		if(m_runeSlot1 && !ignoreSelect){
			m_baseGUI.SelectRunes(m_runeSlot1.GetId(), m_runeSlot2.GetId());
		}
		m_baseHolder.SetActive(false);
		m_runesHolder.SetActive(false);
		m_slotsHolder.SetActive(false);
	}


	public void CursorRuneFollowCursor(int runeId){
		m_cursorRune.SetActive(true);
		m_baseCursorRune.SelectRune(runeId);
		m_runeFollowCursor = true;
	}
	public void CursorRuneStopFollowCursor(){
		m_cursorRune.SetActive(false);
		m_runeFollowCursor = false;
	}

	/// <summary>
	/// Mouse coordinates start at the screen's bottom-left. Subtracting half the screen centres
	/// them, and dividing by the grid's scale converts them to local units. Example: a 1920x1080
	/// screen, mouse at (1200, 700) and scale 2 give (120, 80).
	/// </summary>
	void RuneFollowCursor(){
		Vector3 pos = Input.mousePosition;
		pos.x -= Screen.width / 2;
		pos.y -= Screen.height / 2;
		pos.x /= m_grid.GetGameScale();
		pos.y /= m_grid.GetGameScale();
		m_cursorRune.transform.localPosition = pos;
	}



	//HIGHLIGHT RUNE
	public void _LocalHighlightRune(int id, bool flag){
		// Both slots are checked separately, so if each holds the id, both change.
		if(m_runeSlot1.GetId() == id){
			m_runeSlot1.SetHighlight(flag);
		}
		if(m_runeSlot2.GetId() == id){
			m_runeSlot2.SetHighlight(flag);
		}
	}


	//Rune Info
	public void ShowRune1Info(){
		ShowRuneInfo(1);
	}
	public void ShowRune2Info(){
		ShowRuneInfo(2);
	}
	/// <summary>
	/// Looks up keys built from the id, such as rune_1 and rune_1_description, in the current
	/// language.
	/// </summary>
	void ShowRuneInfo(int id){
		string runeName = 	Localization.GetText("rune_" + id, Localization.currentLanguage);
		string runeDescr = Localization.GetText("rune_" + id + "_description", Localization.currentLanguage);
		m_runeName.text = runeName;
		m_runeDescription.text = runeDescr;
	}
	public void HideRuneInfo(){
		m_runeName.text = string.Empty;
		m_runeDescription.text = string.Empty;
	}
}
