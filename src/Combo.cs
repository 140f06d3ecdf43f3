/*
 * Shows a floating combo counter at the ragdoll's screen position. Damage passed to UpdateDamage
 * first builds up in a 0.5-second window that restarts from zero. Once a window total exceeds 400
 * while a ragdoll exists, the counter appears and every later hit is added. Update counts down the
 * tier's display time and then a 2.5-second wait, after which all totals reset and the window
 * restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Combo : MonoBehaviour
{
	private float	m_life;
	private float	m_waitTime;
	private bool	m_visible = false;
	private bool	m_inWait = false;
	private Camera	m_cam;

	private string	m_srcText1 = string.Empty;
	private string	m_srcText2 = string.Empty;
	private string	m_srcText3 = string.Empty;
	private string	m_srcText4 = string.Empty;
	private string	m_srcText5 = string.Empty;

	/// <summary>
	/// Tier thresholds are multiples of this value: above 400, 800, 1600, 2400 and 3200.
	/// </summary>
	private const int MIN_DAMAGE = 400;
	private float	m_dmg = 0f;

	private float 	m_totalDamage = 0f;
	private float 	m_currInitDamage = 0f;
	private float 	m_initDamageTime = INIT_DAMAGE_TIME_MAX;
	private const float INIT_DAMAGE_TIME_MAX = 0.5f;
	private float 	m_initDamage = 0f;
	/// <summary>
	/// True while damage is still in the qualifying window; UpdateDamage sets it false and the end
	/// of the wait sets it true again.
	/// </summary>
	private bool 	m_inInitDamage = true;

	private Text	m_text;

	private Animator m_anim;

	void Start()
	{
		m_visible = false;
		m_text = transform.Find("Text").GetComponent <Text>();
		m_anim = GetComponent <Animator>();

		Localization.Instance.OnChangeLang += UpdateText;
		m_cam = GameObject.Find("Main Camera").GetComponent < Camera >();
		UpdateText();
	}

	void OnDestroy()
	{
		Localization.Instance.OnChangeLang -= UpdateText;
	}

	void Update()
	{
		if( m_visible )
		{
			m_life -= Time.deltaTime;
			// Once the display time runs out, a 2.5-second wait starts. UpdateDamage ignores hits
			// during the wait, so a hit cannot extend it.
			if( m_life < 0f && !m_inWait )
			{
				m_inWait = true;
				m_waitTime = 2.5f;
			}

			if( m_inWait )
			{
				m_waitTime -= Time.deltaTime;
				if( m_waitTime < 0f )
				{
					m_inWait = false;

					m_visible = false;
					m_dmg = 0f;
					m_currInitDamage = 0f;
					m_initDamageTime = INIT_DAMAGE_TIME_MAX;
					m_totalDamage = 0f;
					m_anim.SetBool("visible", false);
					m_inInitDamage = true;
				}
			}
		}

		// Restarts the window every 0.5 seconds, so the 400 threshold must be passed within one
		// window.
		if( m_inInitDamage )
		{
			m_initDamageTime -= Time.deltaTime;
			if( m_initDamageTime < 0f )
			{
				m_initDamageTime = INIT_DAMAGE_TIME_MAX;
				m_currInitDamage = 0f;
			}
		}
	}

	private void UpdateText()
	{
		m_srcText1 = Localization.GetText("combo_1", Localization.currentLanguage).ToUpper();
		m_srcText2 = Localization.GetText("combo_2", Localization.currentLanguage).ToUpper();
		m_srcText3 = Localization.GetText("combo_3", Localization.currentLanguage).ToUpper();
		m_srcText4 = Localization.GetText("combo_4", Localization.currentLanguage).ToUpper();
		m_srcText5 = Localization.GetText("combo_5", Localization.currentLanguage).ToUpper();
	}
	
	public void UpdateDamage( float dmg )
	{
		if( m_inInitDamage )
		{
			m_currInitDamage += dmg;
		}

		// Hits during the wait are dropped entirely; m_inInitDamage is false then, so they are not
		// counted above either.
		if( m_inWait )
			return;
		
		Ragdoll rag = GameObject.Find("Game").GetComponent < Game >().GetRagdoll();

		// (bool)rag uses Unity's object truthiness, so a destroyed ragdoll also fails the check.
		if( (bool)rag && m_currInitDamage > MIN_DAMAGE )
		{
			// The hit that ends the first window is already in m_currInitDamage.
			if( !m_inInitDamage )
				m_dmg += dmg;
			m_inInitDamage = false;
			// The cast truncates the total to a whole number before display.
			m_totalDamage = (int)(m_dmg+m_currInitDamage);
			
			if( !m_visible )
			{
				m_anim.SetBool("visible", true);
				m_visible = true;
			}

			// The tiers are checked in rising order and each one overwrites the text and display
			// time. Example: a total of 1700 passes 400, 800 and 1600 but not 2400, so it shows
			// combo_3 text with a life of 0.1 seconds.
			if( m_totalDamage > MIN_DAMAGE )
			{
				m_text.text = string.Empty + m_totalDamage + " " + m_srcText1 + "!";
				m_life = 0.3f;
			}

			if( m_totalDamage > MIN_DAMAGE*2 )
			{
				m_text.text = string.Empty + m_totalDamage + " " + m_srcText2 + "!";
				m_life = 0.15f;
			}

			if( m_totalDamage > MIN_DAMAGE*4 )
			{
				m_text.text = string.Empty + m_totalDamage + " " + m_srcText3 + "!";
				m_life = 0.1f;
			}

			if( m_totalDamage > MIN_DAMAGE*6 )
			{
				m_text.text = string.Empty + m_totalDamage + " " + m_srcText4 + "!";
				m_life = 0.1f;
			}

			if( m_totalDamage > MIN_DAMAGE*8 )
			{
				m_text.text = string.Empty + m_totalDamage + " " + m_srcText5 + "!";
				m_life = 0.1f;
			}

			Vector3 pos = m_cam.WorldToScreenPoint( rag.GetPos() );
			// WorldToScreenPoint measures from the bottom-left screen corner; subtracting 960 and
			// 540 shifts that origin before the point is used as the local position.
			pos.x -= 960;
			pos.y -= 540;

			transform.localPosition = pos;
		}
	}
}
