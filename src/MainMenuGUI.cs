/*
 * Runs the main menu drawn on animated doors. Play, Sandbox and a first Escape open the doors and
 * run StartPlay. GoToMenu closes the doors and sends the camera back to the menu. InMenu blocks
 * Escape for 0.7 seconds and then records which side is showing. Options and authors panels close
 * each other. Sound sliders are filled from SoundManager's decibel values converted to linear.
 * Menu texts are refreshed whenever the language changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuGUI : MonoBehaviour
{
	public GameObject m_cartoon;

	private const string MAIN = "main";
	private const string INGAME = "ingame";

	private GameObject m_doors;
	private GameObject m_back;
	private GameObject m_mainMenuButtons;
	private GameObject m_ingameMenu;
	private MainCamera m_mainCamera;
	private Animator m_doorsAnimator;
	private Animator m_backAnimator;
	private Game m_game;
	private GUIManager m_guiManager;
	private GameObject m_options;
	/// <summary>
	/// ShowOptions returns early when this already matches, so animator triggers and the button
	/// sound are not repeated.
	/// </summary>
	private bool m_isOptionOpen;
	/// <summary>
	/// Mode before the last Play or Sandbox click. StartPlay compares it with the new mode to
	/// decide whether to switch content.
	/// </summary>
	private bool m_wasInSandbox=false;

	/// <summary>
	/// Starts true, so the first Escape acts as Play.
	/// </summary>
	private bool m_inMenu = true;
	private bool m_canEsc = true;
	private Text m_playText;
	private Text m_optionsText;
	private Text m_exitText;
	private Text m_sandboxText;
	private Text m_totalVolume;
	private Text m_music;
	private Text m_sounds;
	private Text m_language;

	[SerializeField]
	private Slider _mainSoundSlider;
	[SerializeField]
	private Slider _sfxSlider;
	[SerializeField]
	private Slider _musicSlider;
	private Animator m_authorAnim;
	private bool m_showAuthors;

    // Use this for initialization
    private void Start()
    {
	    m_guiManager = GameObject.Find ("Canvas").GetComponent<GUIManager>();
		m_mainCamera = GameObject.Find ("Main Camera").GetComponent<MainCamera> ();
		m_doors = transform.Find ("doors").gameObject;
		m_back = transform.Find ("back").gameObject;
		m_doorsAnimator = m_doors.GetComponent<Animator> ();
		m_backAnimator = m_back.GetComponent<Animator> ();
		m_game = GameObject.Find ("Game").GetComponent<Game>();
		m_mainMenuButtons = m_doors.transform.Find("doorLeft").Find("mainMenuButtons").gameObject;
		m_ingameMenu = m_doors.transform.Find("doorLeft").Find("ingameButtons").gameObject;
		m_options = m_doors.transform.Find ("doorRight").Find ("options").gameObject;
		m_playText = m_mainMenuButtons.transform.Find("play").Find("Text").gameObject.GetComponent<Text>();
		m_optionsText = m_mainMenuButtons.transform.Find("option").Find("Text").gameObject.GetComponent<Text>();
		m_exitText = m_mainMenuButtons.transform.Find("exit").Find("Text").gameObject.GetComponent<Text>();
		m_sandboxText = m_mainMenuButtons.transform.Find("sandbox").Find("Text").gameObject.GetComponent<Text>();

		m_totalVolume = m_doors.transform.Find ("doorRight").Find ("options").Find ("t_general").gameObject.GetComponent<Text>();
		m_music = m_doors.transform.Find ("doorRight").Find ("options").Find ("t_music").gameObject.GetComponent<Text>();
		m_sounds = m_doors.transform.Find ("doorRight").Find ("options").Find ("t_sounds").gameObject.GetComponent<Text>();
		m_language = m_doors.transform.Find ("doorRight").Find ("options").Find ("t_language").gameObject.GetComponent<Text>();
		m_authorAnim = m_doors.transform.Find("doorRight").Find("authors").Find("Scroll View").GetComponent<Animator>();


		// Subscribes for later language changes and fills the texts once right away.
		Localization.Instance.OnChangeLang += UpdateText;
		UpdateText();
    }

    // Update is called once per frame
    void Update()
    {
	    // m_canEsc is false during the InMenu wait, so Escape presses mid-transition cannot start
	    // another transition.
	    if (m_canEsc)
	    {
		    if (Input.GetKeyDown(KeyCode.Escape))
		    {
			    if (m_inMenu)
			    {
				    PlayButtonClick();
			    }
			    else
			    {
				    GoToMenu();
			    }
		    }
	    }
    }

    /// <summary>
    /// After the transition, m_inMenu says whether the menu (true) or play (false) is shown.
    /// </summary>
    IEnumerator InMenu(bool _val)
    {
	    m_canEsc = false;
	    yield return new WaitForSeconds(0.7f);
	    m_inMenu = _val;
	    m_canEsc = true;
    }

	public void Show()
	{
		
	}

	public void Hide()
	{
		
	}

	public void PlayButtonClick()
	{
		StartCoroutine(InMenu(false));
		// Read before overwriting so StartPlay can detect a switch between play and sandbox.
		m_wasInSandbox = Game.GetInSandbox();
		Game.SetInSandbox (false);
		ShowOptions (false);
		AutorsShow(false);
		StartCoroutine(StartPlay());
		UISounds.HideMenu ();
	}

	public void SandboxButtonClick()
	{
		StartCoroutine(InMenu(false));
		m_wasInSandbox = Game.GetInSandbox();
		Game.SetInSandbox (true);
		ShowOptions(false);
		StartCoroutine(StartPlay());
		UISounds.HideMenu ();
	}

	public void GoToMenu()
	{
		StartCoroutine(InMenu(true));
		UISounds.ShowMenu ();
		ShowMainMenu (true);
		// Jumps to the opened pose first so the close trigger animates from fully open doors.
		m_doorsAnimator.Play("mainMenuDoors_opend");
		m_backAnimator.SetTrigger ("hiding");
		m_doorsAnimator.SetTrigger ("close");
		m_mainCamera.GoToMenu ();
		SpeedGameGUI.ResetSpeed ();
		GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid> ().IgnoreSelection ();
		// Achievements are reset when leaving sandbox for the menu.
		if (Game.GetInSandbox ()) {
			m_guiManager.GetBaseGUI ().ResetAchievements ();
		}
		UpdateSandboxButtonVisiblity ();
	}

	public void ReturnToGame()
	{
		m_doorsAnimator.SetTrigger ("open");
		UISounds.PlayGuiButton ();
	}

	public void ExitToMainMenu()
	{
	}

	public void OptionsShow()
	{
		if (m_isOptionOpen)
		{
			ShowOptions (false);
		}
		else
		{
			UpdateSoundSettings ();
			ShowOptions (true);
		}
	}

	public void UpdateSoundSettings()
	{
		if(_mainSoundSlider!= null)
		{
			// Sliders work in linear units, so both the decibel bounds and the current value go
			// through DecibelToLinear. Unassigned sliders are skipped.
			_mainSoundSlider.minValue = SoundManager.DecibelToLinear(SoundManager.MIN_MAIN_VOLUME);
			_mainSoundSlider.maxValue = SoundManager.DecibelToLinear(SoundManager.MAX_MAIN_VOLUME);
			_mainSoundSlider.value = SoundManager.DecibelToLinear(SoundManager.mainVolume);
		}
		if(_sfxSlider!= null)
		{
			_sfxSlider.minValue = SoundManager.DecibelToLinear(SoundManager.MIN_SOUND_VOLUME);
			_sfxSlider.maxValue = SoundManager.DecibelToLinear(SoundManager.MAX_SOUND_VOLUME);
			_sfxSlider.value = SoundManager.DecibelToLinear(SoundManager.sfxVolume);
		}
		if(_musicSlider!= null)
		{
			_musicSlider.minValue = SoundManager.DecibelToLinear(SoundManager.MIN_MUSIC_VOLUME);
			_musicSlider.maxValue = SoundManager.DecibelToLinear(SoundManager.MAX_MUSIC_VOLUME);
			_musicSlider.value = SoundManager.DecibelToLinear(SoundManager.musicVolume);
		}
	}

	public void SetLanguage(Dropdown _dropDown)
	{
		// The dropdown index is cast straight to Language, so the option order must match the enum
		// order.
		Localization.currentLanguage = (Language)_dropDown.value;
	}

	void ShowOptions(bool _val)
	{
		if (m_isOptionOpen == _val)
			return;
		
		if (_val)
		{
			m_options.GetComponent<Animator> ().SetTrigger ("show");
			// The dropdown is resynced to the current language each time the panel opens.
			m_options.transform.Find("lang").GetComponent<Dropdown>().value = (int)Localization.currentLanguage;
			if (m_showAuthors)
			{
				AutorsShow (false);
			}
		}
		else
		{
			m_options.GetComponent<Animator> ().SetTrigger ("hide");
		}
		m_isOptionOpen = _val;

		UISounds.PlayGuiButton ();
	}

	public void ExitToDesktop()
	{
		UISounds.PlayGuiButton ();
		Application.Quit ();
	}

	public void AllSoundLevel(float val)
	{
		// UpdateSoundSettings sets slider values while m_isOptionOpen is still false, so a
		// value-changed call arriving then is not written to SoundManager.
		if (m_isOptionOpen)
		{
			SoundManager.SetMainVolume(val);
		}
	}

	public void MusicLEvel(float val)
	{
		if (m_isOptionOpen)
		{
			SoundManager.SetMusicVolume(val);
		}
	}

	public void EffectsLevel(float val)
	{
		if (m_isOptionOpen)
		{
			SoundManager.SetSFXVolume(val);
		}
	}

	/// <summary>
	/// Leaves the sandbox flags untouched, so StartPlay uses the mode and m_wasInSandbox already
	/// set.
	/// </summary>
	public void StartGameNow()
	{
		StartCoroutine(InMenu(false));
		StartCoroutine(StartPlay());
		MusicController.PlayMenuMusic ();
	}

	IEnumerator StartPlay()
	{
		GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid> ().StopIgnoreSelection ();
		m_doorsAnimator.SetTrigger ("open");

		bool dontNeedRagdoll = false;

		// Entering sandbox from the normal game works in one of two ways. A running round ("play")
		// is stopped with LOAD_SANDBOX and no new ragdoll is made. Otherwise the grid is cleared
		// and the sandbox is loaded. Achievements are hidden (0) and the sandbox label is shown.
		// The reverse branch restores 4 achievements.
		if (Game.GetInSandbox ()) {
			m_guiManager.GetAchievementProgress ().Hide ();

			if (!m_wasInSandbox) {
				if (Game.state == "play") {
					m_game.StopPlayWithMode (ClearScreen.LOAD_SANDBOX);
					dontNeedRagdoll = true;
				} else {
					GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid> ().ClearAllLoadSandbox ();
				}
				m_guiManager.GetBaseGUI ().SetVisibleAchievements (0);
				m_guiManager.GetBaseGUI ().ShowSendboxLabel ();
			}
		} else {
			m_guiManager.GetAchievementProgress ().Show ();
			if (m_wasInSandbox) {
				if (Game.state == "play") {
					m_game.StopPlayWithMode (ClearScreen.LOAD_GAME);
					dontNeedRagdoll = true;
				} else {
					GameObject.Find ("PlacementGrid").GetComponent<PlacementGrid> ().ClearAllLoadGame ();
				}
				m_guiManager.GetBaseGUI ().ResetAchievements ();
				m_guiManager.GetBaseGUI ().SetVisibleAchievements (4);
				m_guiManager.GetBaseGUI ().HideSendboxLabel ();
			}
		}


		// Sequence: the doors open, 0.2 s later the camera moves and the back shows, 0.2 s later
		// the door hierarchy is disabled, and 0.5 s after that the ragdoll is ensured.
		yield return new WaitForSeconds (0.2f);

		m_mainCamera.GoToGame ();

		m_backAnimator.SetTrigger ("showing");

		yield return new WaitForSeconds (0.2f);


		ShowMainMenu (false);

		yield return new WaitForSeconds (0.5f);
		// A ragdoll is created only when none exists and no StopPlayWithMode is pending. Health is
		// then initialised for the current mode and the damage stats are refreshed.
		if (m_game.GetRagdoll () == null && dontNeedRagdoll==false) {
			m_game.NewRagdoll ();
		}
		if (m_game.GetRagdoll () != null) {
		    if (Game.GetInSandbox())
		    {
		        m_game.GetRagdoll().InitHealthForSandboxMode();
		    }
		    else
		    {
		        m_game.GetRagdoll().InitHealthForPlayMode();
		    }
			m_guiManager.UpdateDamageStats();
		}
	}

	void ShowMainMenu(bool _val)
	{
		m_doors.SetActive (_val);
	}

    void UpdateText()
    {
	    m_playText.text = Localization.GetText("play", Localization.currentLanguage).ToUpper();
	    m_optionsText.text = Localization.GetText("options", Localization.currentLanguage).ToUpper();
	    m_exitText.text = Localization.GetText("exit", Localization.currentLanguage).ToUpper();
	    m_sandboxText.text = Localization.GetText("sandbox", Localization.currentLanguage).ToUpper();
	    m_totalVolume.text = Localization.GetText("general_sound", Localization.currentLanguage).ToUpper();
	    m_music.text = Localization.GetText("music_text", Localization.currentLanguage).ToUpper();
	    m_sounds.text = Localization.GetText("sound_text", Localization.currentLanguage).ToUpper();
	    m_language.text = Localization.GetText("t_language", Localization.currentLanguage).ToUpper();
    }

    public GameObject CreateCartoon()
    {
	    // The cartoon instance is parented under the Game object.
	    return Object.Instantiate(m_cartoon, m_game.transform);
    }

    public void UpdateSandboxButtonVisiblity()
    {
	    Transform optionTranform = m_mainMenuButtons.transform.Find("option").transform;

	    // When sandbox is available, options sits 100 units below the sandbox button. Otherwise
	    // options takes the hidden sandbox button's spot.
	    if (GameSave.IsSandboxAvaible())
		{
			m_mainMenuButtons.transform.Find ("sandbox").gameObject.SetActive (true);
			optionTranform.localPosition = new Vector3 (optionTranform.localPosition.x, m_mainMenuButtons.transform.Find("sandbox").localPosition.y-100, optionTranform.localPosition.z);
		}
		else
		{
			optionTranform.localPosition = m_mainMenuButtons.transform.Find("sandbox").localPosition;
			m_mainMenuButtons.transform.Find ("sandbox").gameObject.SetActive (false);
		}
    }

    public void AuthorsClick()
    {
	    if (m_showAuthors)
	    {
		    AutorsShow(false);
	    }
	    else
	    {
		    // Opening authors closes options first, just as opening options closes authors.
		    if (m_isOptionOpen)
		    {
			    ShowOptions(false);
		    }

		    AutorsShow(true);
	    }
    }

    void AutorsShow(bool _val)
    {
	    if (_val)
	    {
		    m_authorAnim.SetBool("visible", true);
	    }
	    else
	    {
		    m_authorAnim.SetBool("visible", false);
	    }
	    m_showAuthors = _val;
    }
}
