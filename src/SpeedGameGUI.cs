/*
 * Controls game speed from four speed buttons, a pause/play pair and the keys Space and 1 to 4.
 * Clicks only set a target speed. Update moves the current speed toward that target each frame and
 * pushes the result to Game and SoundManager. The state is static and shared by every instance,
 * and ResetSpeed reaches the buttons through the instance saved in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedGameGUI : MonoBehaviour
{
	//MODEL
	static Game m_game;
	static SpeedGameGUI m_instance;

	UnityEngine.UI.Button m_025;
	UnityEngine.UI.Button m_05;
	UnityEngine.UI.Button m_1;
	UnityEngine.UI.Button m_2;


	//GAME
	static GameObject m_playButton;
	static GameObject m_pauseButton;

	static float m_currentSpeed = 1.0f;

	private const bool FADE_SPEED = true;
	private const float SPEED_FADE_TIME = 6f;
	private const float MIN_GAME_SPEED = 0.01f;
	private static float _targetSpeed = 1.0f;
	/// <summary>
	/// Remembers the chosen button even while paused, so Play can resume at that speed.
	/// </summary>
	private static GameSpeed _gameSpeed = GameSpeed.DEFAULT;
	private static bool m_isPaused = false;
	
	void Start()
	{
		m_game = GameObject.Find("Game").GetComponent<Game>();
		m_instance = this;

		m_playButton = transform.Find("playButton").gameObject;
		m_pauseButton = transform.Find("pauseButton").gameObject;
	
		m_025 = transform.Find("button0").GetComponent<Button>();
		m_05 = transform.Find("button1").GetComponent<Button>();
		m_1 = transform.Find("button2").GetComponent<Button>();
		m_2 = transform.Find("button3").GetComponent<Button>();

		//init
		m_playButton.SetActive(false);
		m_1.interactable = false;
	}

	public void Update()
	{
		// The else-if chain handles at most one key per frame; keys 1 to 4 match button0 to
		// button3.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			if (m_isPaused)
			{
				ButtonPlayClick();					
			}
			else
			{
				ButtonPauseClick();
			}
		}
		else if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			ButtonClick0();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			ButtonClick1();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			ButtonClick2();
		}
		else if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			ButtonClick3();
		}
		
		// Speed changes by at most 6 per second. Example: at 60 fps each step is 0.1, so going
		// from 1 to 0.25 takes 8 frames, and the last step is clamped to land exactly on the
		// target.
		if ( m_currentSpeed != _targetSpeed )
		{
			if (_targetSpeed > m_currentSpeed )
			{
				m_currentSpeed += Mathf.Min(Time.deltaTime * SPEED_FADE_TIME, _targetSpeed - m_currentSpeed);
			}
			else
			{
				m_currentSpeed -= Mathf.Min(Time.deltaTime * SPEED_FADE_TIME, m_currentSpeed - _targetSpeed);
			}
			// Pausing fades toward zero; once the speed is within 0.01, it snaps to exactly 0.
			if ( _targetSpeed == 0.0f && m_currentSpeed <= MIN_GAME_SPEED ) m_currentSpeed = 0.0f;

			m_game.m_timeSpeed = m_currentSpeed;
			SoundManager.SetGameSpeed(m_currentSpeed);
		}
	}

	/// <summary>
	/// Re-enables every button and clears any hover state. The button left non-interactable marks
	/// the current speed, which is normal speed when initSpeed is true.
	/// </summary>
	public void ReserButtons(bool initSpeed = false)
	{
		m_025.interactable = true;
		m_05.interactable = true;
		m_1.interactable = true;
		m_2.interactable = true;

		m_025.OnPointerExit(null);
		m_05.OnPointerExit(null);
		m_1.OnPointerExit(null);
		m_2.OnPointerExit(null);

		if (initSpeed)
		{
			m_1.interactable = false;
		}

		
	}
	public void ButtonClick0()
	{
		ReserButtons();

		m_025.interactable = false;

		_gameSpeed = GameSpeed.SLOW_0_25;

		// While paused, only the choice is recorded; the target stays 0 until Play.
		if (m_isPaused) return;
		_targetSpeed = 0.25f;

		m_game.m_timeSpeed = m_currentSpeed;
		SoundManager.SetGameSpeed(m_currentSpeed);
	}

	public void ButtonClick1()
	{
		ReserButtons();

		m_05.interactable = false;
		
		_gameSpeed = GameSpeed.SLOW_0_50;

		if (m_isPaused) return;
		_targetSpeed = 0.5f;

		m_game.m_timeSpeed = m_currentSpeed;
		SoundManager.SetGameSpeed(m_currentSpeed);
	}
	public void ButtonClick2()
	{
		ReserButtons();

		m_1.interactable = false;

		_gameSpeed = GameSpeed.DEFAULT;

		if (m_isPaused) return;
		_targetSpeed = 1.0f;

		m_game.m_timeSpeed = m_currentSpeed;
		SoundManager.SetGameSpeed(m_currentSpeed);
	}

	public void ButtonClick3()
	{
		ReserButtons();

		m_2.interactable = false;

		_gameSpeed = GameSpeed.FAST_2_00;

		if (m_isPaused) return;		
		_targetSpeed = 2.0f;

		m_game.m_timeSpeed = m_currentSpeed;
		SoundManager.SetGameSpeed(m_currentSpeed);
	}

	public void ButtonPauseClick()
	{
		// Only the target changes here; the game keeps slowing over the following frames.
		m_isPaused = true;

		_targetSpeed = 0.0f;

		m_playButton.SetActive(true);
		m_pauseButton.SetActive(false);
	}

	public void ButtonPlayClick()
	{
		m_isPaused = false;

		// Resuming fades up from 0.01 toward the target for the last chosen speed.
		m_game.m_timeSpeed = MIN_GAME_SPEED;
		m_currentSpeed = m_game.m_timeSpeed;

		switch (_gameSpeed)
		{
			case GameSpeed.FAST_2_00:
				_targetSpeed = 2.0f;
				break;
			case GameSpeed.DEFAULT:
				_targetSpeed = 1.0f;
				break;
			case GameSpeed.SLOW_0_50:
				_targetSpeed = 0.5f;
				break;
			case GameSpeed.SLOW_0_25:
				_targetSpeed = 0.25f;
				break;
		}

		m_playButton.SetActive(false);
		m_pauseButton.SetActive(true);
	}

	public static void ResetSpeed()
	{
		// Does nothing until Start has found Game; after that it sets speed 1 at once with no
		// fade, and the buttons show normal speed.
		if (m_game)
		{
			m_instance.ReserButtons(true);
			m_isPaused = false;
			m_game.m_timeSpeed = 1;

			_targetSpeed = 1.0f;
			_gameSpeed = GameSpeed.DEFAULT;
			m_currentSpeed = m_game.m_timeSpeed;

			m_playButton.SetActive(false);
			m_pauseButton.SetActive(true);

			SoundManager.SetGameSpeed(m_currentSpeed);
			SoundManager.UnderwaterEffect(false);
		}
	}
}
