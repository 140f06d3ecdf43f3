/*
 * Shows the current ragdoll's health per body part, both as value text and bars on the DamageStat
 * children and as a damage level on the Animators of a "dummy" figure, with the total and record
 * damage beside them. Init looks up every child by name just once. It runs from Start and again
 * from UpdateStats, so GUIManager can refresh the panel before Start has run. Update refreshes the
 * panel each frame in play mode, and the captions follow Localization's language-change event.
 */
using UnityEngine;
using UnityEngine.UI;


public class DamageGUI : MonoBehaviour
{
    private DamageStat m_bodyStats;
    private DamageStat m_headStats;
    private DamageStat m_lHand0Stats;
    private DamageStat m_lHand1Stats;
    private DamageStat m_lLeg0Stats;
    private DamageStat m_lLeg1Stats;
    private DamageStat m_rHand0Stats;
    private DamageStat m_rHand1Stats;
    private DamageStat m_rLeg0Stats;
    private DamageStat m_rLeg1Stats;
    private Text m_currDamage;
    private Text m_recordDamage;

    private Text m_caption;
    private Text m_recordText;
    private Text m_currDamageText;

    private Ragdoll m_ragdoll;
    private Game m_game;
    private HealthGUI m_healthGUI;

    private Animator m_head;
    private Animator m_chest;
    private Animator m_hand_r_0Anim;
    private Animator m_hand_r_1Anim;
    private Animator m_hand_l_0Anim;
    private Animator m_hand_l_1Anim;
    private Animator m_but;

    private Animator m_leg_l_0Anim;
    private Animator m_leg_l_1Anim;
    private Animator m_leg_r_0Anim;
    private Animator m_leg_r_1Anim;

    float temp = 0f;
    /// <summary>
    /// Number of damage levels above zero that SetAnimVal maps a health ratio onto, giving levels 0
    /// to 3 for ratios from 1 down to 0.
    /// </summary>
    private const float STEPS_COUNT = 3f;

    /// <summary>
    /// Guards Init so the lookups and the language handler subscription happen once, whichever of
    /// Start or UpdateStats reaches it first.
    /// </summary>
    private bool m_inited = false;
    /// <summary>
    /// Set by the first UpdateStats call; after that InitStats does nothing.
    /// </summary>
    private bool m_statsInited = false;
    
    private void Start()
    {
        Init();         
    }

    private void OnDestroy()
    {
        Localization.Instance.OnChangeLang -= UpdateText;
    }

    private void Init()
    {
        if (m_inited)
            return;

        m_inited = true;

        m_bodyStats = base.transform.Find("body_stats").gameObject.GetComponent<DamageStat>();
        m_headStats = base.transform.Find("head_stats").gameObject.GetComponent<DamageStat>();
        m_lHand0Stats = base.transform.Find("l_hand_0_stats").gameObject.GetComponent<DamageStat>();
        m_lHand1Stats = base.transform.Find("l_hand_1_stats").gameObject.GetComponent<DamageStat>();
        m_lLeg0Stats = base.transform.Find("l_leg_0_stats").gameObject.GetComponent<DamageStat>();
        m_lLeg1Stats = base.transform.Find("l_leg_1_stats").gameObject.GetComponent<DamageStat>();
        m_rHand0Stats = base.transform.Find("r_hand_0_stats").gameObject.GetComponent<DamageStat>();
        m_rHand1Stats = base.transform.Find("r_hand_1_stats").gameObject.GetComponent<DamageStat>();
        m_rLeg0Stats = base.transform.Find("r_leg_0_stats").gameObject.GetComponent<DamageStat>();
        m_rLeg1Stats = base.transform.Find("r_leg_1_stats").gameObject.GetComponent<DamageStat>();

        // Game and HealthGUI are found by scene object name ("Game", and the GUIManager on
        // "Canvas"), so those objects must exist when Init runs.
        m_game = GameObject.Find("Game").gameObject.GetComponent<Game>();

        m_currDamage = base.transform.Find("damage_val").gameObject.GetComponent<Text>();
        m_recordDamage = base.transform.Find("record_val").gameObject.GetComponent<Text>();
        m_healthGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetHealthGUI();


        Transform dummy = base.transform.Find("dummy");
        m_head = dummy.Find("head").GetComponent<Animator>();
        m_chest = dummy.Find("chest").GetComponent<Animator>();
        m_hand_r_0Anim = dummy.Find("hand_r_0").GetComponent<Animator>();
        m_hand_r_1Anim = dummy.Find("hand_r_1").GetComponent<Animator>();
        m_hand_l_0Anim = dummy.Find("hand_l_0").GetComponent<Animator>();
        m_hand_l_1Anim = dummy.Find("hand_l_1").GetComponent<Animator>();
        m_but = dummy.Find("but").GetComponent<Animator>();

        m_leg_l_0Anim = dummy.Find("leg_l_0").GetComponent<Animator>();
        m_leg_l_1Anim = dummy.Find("leg_l_1").GetComponent<Animator>();
        m_leg_r_0Anim = dummy.Find("leg_r_0").GetComponent<Animator>();
        m_leg_r_1Anim = dummy.Find("leg_r_1").GetComponent<Animator>();

        m_caption = base.transform.Find("caption").gameObject.GetComponent<Text>();
        m_recordText = base.transform.Find("record_text").gameObject.GetComponent<Text>();
        m_currDamageText = base.transform.Find("damage_text").gameObject.GetComponent<Text>();

        // The handler is added here and removed in OnDestroy.
        Localization.Instance.OnChangeLang += UpdateText;

        // Fills the labels in the current language at once, since the event only fires on later
        // changes.
        UpdateText();

    }

    private void UpdateText()
    {
        m_caption.text = Localization.GetText("damage_stat_caption");
        m_recordText.text = Localization.GetText("damage_record");
        m_currDamageText.text = Localization.GetText("damage_curent");
    }

    private void Update()
    {
        // Outside play mode the panel keeps its last values until something calls UpdateStats.
        if (Game.state == Game.PLAY_MODE)
        {
            UpdateStats();
        }
    }

    /// <summary>
    /// Refreshes only if no UpdateStats call has happened yet, so calls after the first refresh
    /// leave the shown values alone.
    /// </summary>
    public void InitStats()
    {
        if (m_statsInited)
            return;

        UpdateStats();
    }

    

    /// <summary>
    /// Sets m_statsInited and calls Init first, so it works on a panel whose Start has not run; the
    /// ragdoll is fetched from Game again on every call.
    /// </summary>
    public void UpdateStats()
    {
        m_statsInited = true;

        Init();

       m_ragdoll = m_game.GetRagdoll();

        // Unity's bool test on the ragdoll is false when Game returns none or a destroyed one;
        // then the part values and current damage keep their last text, while the record below is
        // still refreshed.
        if (m_ragdoll)
        {
            m_rLeg0Stats.SetValues(m_ragdoll.GetCurrRLeg0Health(), m_ragdoll.GetRLeg0MaxHealth());
            m_rLeg1Stats.SetValues(m_ragdoll.GetCurrRLeg1Health(), m_ragdoll.GetRLeg1MaxHealth());
            m_lLeg0Stats.SetValues(m_ragdoll.GetCurrLLeg0Health(), m_ragdoll.GetLLeg0MaxHealth());
            m_lLeg1Stats.SetValues(m_ragdoll.GetCurrLLeg1Health(), m_ragdoll.GetLLeg1MaxHealth());
            m_headStats.SetValues(m_ragdoll.GetCurrHeadHealth(), m_ragdoll.GetHeadMaxHealth());
            m_bodyStats.SetValues(m_ragdoll.GetCurrBodyHealth(), m_ragdoll.GetBodyMaxHealth());

            m_lHand0Stats.SetValues(m_ragdoll.GetCurrRHand0Health(), m_ragdoll.GetRHand0MaxHealth());
            m_lHand1Stats.SetValues(m_ragdoll.GetCurrRHand1Health(), m_ragdoll.GetRHand1MaxHealth());
            m_rHand0Stats.SetValues(m_ragdoll.GetCurrLHand0Health(), m_ragdoll.GetLHand0MaxHealth());
            m_rHand1Stats.SetValues(m_ragdoll.GetCurrLHand1Health(), m_ragdoll.GetLHand1MaxHealth());



            // Each animator gets current over max health of one part; chest and but both use the
            // body ratio.
            SetAnimVal(m_hand_r_0Anim, (m_ragdoll.GetCurrLHand0Health() / m_ragdoll.GetLHand0MaxHealth()));
            SetAnimVal(m_hand_r_1Anim, (m_ragdoll.GetCurrLHand1Health() / m_ragdoll.GetLHand1MaxHealth()));

            SetAnimVal(m_hand_l_0Anim, (m_ragdoll.GetCurrRHand0Health() / m_ragdoll.GetRHand0MaxHealth()));
            SetAnimVal(m_hand_l_1Anim, (m_ragdoll.GetCurrRHand1Health() / m_ragdoll.GetRHand1MaxHealth()));


            SetAnimVal(m_head, (m_ragdoll.GetCurrHeadHealth() / m_ragdoll.GetHeadMaxHealth()));
            SetAnimVal(m_chest, (m_ragdoll.GetCurrBodyHealth() / m_ragdoll.GetBodyMaxHealth()));
            SetAnimVal(m_but, (m_ragdoll.GetCurrBodyHealth() / m_ragdoll.GetBodyMaxHealth()));



            SetAnimVal(m_leg_l_0Anim, (m_ragdoll.GetCurrLLeg0Health() / m_ragdoll.GetLLeg0MaxHealth()));
            SetAnimVal(m_leg_l_1Anim, (m_ragdoll.GetCurrLLeg1Health() / m_ragdoll.GetLLeg1MaxHealth()));
            SetAnimVal(m_leg_r_0Anim, (m_ragdoll.GetCurrRLeg0Health() / m_ragdoll.GetRLeg0MaxHealth()));
            SetAnimVal(m_leg_r_1Anim, (m_ragdoll.GetCurrRLeg1Health() / m_ragdoll.GetRLeg1MaxHealth()));



            // The cast truncates, so a total of 123.9 shows "123".
            m_currDamage.text = "" + (int)m_ragdoll.GetTotalDamage();
        }
        m_recordDamage.text = "" + m_healthGUI.GetRecordDamage();
    }

    /// <summary>
    /// dmg_lvl = (int)(3 * (1 - ratio)), truncated toward zero: ratio 1 gives 0, 0.5 gives 1 (from
    /// 1.5), 0.2 gives 2 (from 2.4), 0 gives 3; a ratio below zero gives a level above 3.
    /// </summary>
    private void SetAnimVal (Animator anim , float val)
    {
        anim.SetInteger("dmg_lvl" , (int)(STEPS_COUNT * (1f-val)));
    }

    public void Reset()
    {


    }
}
