/*
 * Draws a damage bar for the ragdoll given to Init. Each frame Update reads the ragdoll's total
 * damage and health and splits the damage into two parts: the part up to the stored record is
 * drawn as the green bar, and the excess is drawn as the record bar. SetPrc scales and places
 * these bars, the gradient and the number label. UpdateRecordPos raises the record when damage has
 * beaten it and moves the record line. Unlock icons under weapons_1 that lie at or left of the
 * damage end are opened through BuildingGUI and then hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthGUI : MonoBehaviour
{
	private GameObject m_weapons1;
	private BuildingGUI m_buildingGUI;
	private Ragdoll m_ragdoll;
	private GameObject m_recordBar;
	private GameObject m_greenBar;
	private GameObject m_greenGradient;
	private GameObject m_damageRecordLine;
	private NewWeapons m_newWeapons;
	private GameObject m_record;
	/// <summary>
	/// Best damage so far, in health units. Damage up to this value counts as green and the excess
	/// counts as record bar. It stays 0 until UpdateRecordPos or SetRecordDamage raises it.
	/// </summary>
	private float m_damageRecord;
	private Text m_damage;
	/// <summary>
	/// Last damage read from the ragdoll. A change between frames makes the gradient blink once.
	/// </summary>
	private float m_damageVal;


    // Use this for initialization
    void Start ()
	{
		m_buildingGUI = GameObject.Find ("Canvas").GetComponent<GUIManager> ().GetBuildingGUI ();

		m_damage = gameObject.transform.Find ("health_val").GetComponent<Text> ();

		m_greenBar = gameObject.transform.Find ("health_bar").gameObject;
		m_greenGradient = gameObject.transform.Find ("health_gradient").gameObject;
		m_damageRecordLine = gameObject.transform.Find ("damage_record").gameObject;
		m_recordBar = gameObject.transform.Find("record_bar").gameObject;
		m_weapons1 = transform.Find ("weapons_1"). gameObject;
		m_newWeapons = transform.Find ("new_weapons").GetComponent<NewWeapons> ();
		m_record = transform.Find("record").gameObject;
	}

	public void Init(Ragdoll ragdoll)
	{
		m_ragdoll = ragdoll;
	}

	public void Stop()
	{
		// UpdateRecordPos runs before m_ragdoll is cleared because it reads the ragdoll's total
		// health. With onlyMoveBar false, a beaten record is still rewarded here.
		UpdateRecordPos (false);
		m_ragdoll = null;
		m_damage.text = string.Empty;
		SetPrc (0f, 0f);
	}

    // Update is called once per frame
    void Update ()
	{
		// Unity's null test; after Stop the bar keeps the empty state Stop set.
		if (m_ragdoll)
		{
			int totalHealth = m_ragdoll.GetTotalHealth ();
			float totalDamage = m_ragdoll.GetTotalDamage ();
			if (totalDamage != m_damageVal)
			{
				m_damageVal = m_ragdoll.GetTotalDamage ();
				m_greenGradient.GetComponent<DamageGradient> ().Blink ();
			}

			// Example: health 1000, record 300, damage 450 gives val 300, prc 0.3 and recordPrc
			// 0.15. With damage 200 instead, prc is 0.2 and recordPrc stays 0.
			float val = Mathf.Min(m_damageVal, m_damageRecord);
			float prc = val / totalHealth;
			float recordPrc = 0f;
			if (m_damageVal > m_damageRecord)
			{
				recordPrc = (m_damageVal - m_damageRecord) / totalHealth;
			}
			m_damage.text = string.Empty + (int)m_damageVal;
			SetPrc(prc, recordPrc);
		}
	}

	public void UpdateRecordPos(bool onlyMoveBar = false, bool forceUpdatePos = false)
	{
		if (m_damageVal > m_damageRecord || forceUpdatePos)
		{
			if (!forceUpdatePos)
			{
				m_damageRecord = m_damageVal;
			}
			// Fraction of health times the bar's rect width, capped at the full width. For
			// example, record 500 of 1000 on an 800-wide bar gives 400. With forceUpdatePos the
			// line is moved to the existing record without raising it.
			float recordPos = m_damageRecord / (float)m_ragdoll.GetTotalHealth () * ((RectTransform)m_greenBar.transform).rect.width;
			if (recordPos > ((RectTransform)m_greenBar.transform).rect.width)
			{
				recordPos = ((RectTransform)m_greenBar.transform).rect.width;
			}
			m_damageRecordLine.transform.localPosition = new Vector2 (recordPos, m_damageRecordLine.transform.localPosition.y);

			int maxHealth = m_ragdoll.GetTotalHealth ();
			float prc = m_damageRecord / maxHealth;

			// Sandbox always forces onlyMoveBar, so no reward is requested there.
			if (Game.GetInSandbox())
			{
				onlyMoveBar = true;
			}

			if (!onlyMoveBar)
			{
				// prc is not capped here and can exceed 1 when damage passes total health. The
				// returned value goes with the line position to the record marker.
				int val = PlayerMoney.GiveMoneyForDamageRecord(prc);

				m_record.GetComponent<DamageRecord> ().SetXPos (recordPos, val);
			}
		}
	}

	void SetPrc(float prc, float recordPrc)
	{
		// Bar length comes from x scale. Positions use rect.width, which localScale does not
		// change, so the full width stays the reference.
		m_greenBar.transform.localScale = new Vector3(prc, m_greenBar.transform.localScale.y, m_greenBar.transform.localScale.z);
		float xPos = prc * ((RectTransform)m_greenBar.transform).rect.width;
		float damageEndX = (prc + recordPrc) * ((RectTransform)m_greenBar.transform).rect.width;
		m_greenGradient.transform.localPosition = new Vector3(damageEndX, m_greenGradient.transform.localPosition.y, m_greenGradient.transform.localPosition.z);
		// Label sits 20 units left of the damage end but never closer to the origin than its own
		// width.
		float labelX = Mathf.Max (((RectTransform)m_damage.transform).rect.width, damageEndX - 20);
		m_damage.transform.localPosition = new Vector3(labelX, m_damage.transform.localPosition.y, m_damage.transform.localPosition.z);

		m_recordBar.transform.localScale = new Vector3(recordPrc, m_recordBar.transform.localScale.y, m_recordBar.transform.localScale.z);
		// The record bar starts where the green part ends.
		m_recordBar.transform.localPosition = new Vector3(xPos, m_recordBar.transform.localPosition.y, m_recordBar.transform.localPosition.z);
		CheckOpenedWeapons (damageEndX);
	}

	public int GetRecordDamage()
	{
		return (int)m_damageRecord;
	}

	public float GetRecordPosX()
	{
		return m_damageRecordLine.transform.localPosition.x;
	}

	public void SetRecordDamage(int val, bool addNewWeaponBlink = true)
	{
		m_damageRecord = val;
		// Uses the constant normal ragdoll health, not the current ragdoll, so this works before
		// Init. The result is capped at 1.
		float prc = m_damageRecord / Ragdoll.TOTAL_HEALTH_NORMAL_RAGDOLL;
		if (prc > 1f)
		{
			prc = 1f;
		}

		float xPos = prc * ((RectTransform)m_greenBar.transform).rect.width;
		m_damageRecordLine.transform.localPosition = new Vector3(xPos, m_damageRecordLine.transform.localPosition.y, m_damageRecordLine.transform.localPosition.z);

		// Without the open animation, every icon up to the record is opened silently in one pass.
		CheckOpenedWeapons(xPos, false, addNewWeaponBlink);
	}

	void CheckOpenedWeapons(float x, bool addOpenAnimation = true, bool addNewWeaponBlink = true)
	{
		GameObject go = m_weapons1;
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild (i).gameObject;
			// Icons are hidden after opening, so this skip keeps each weapon from opening twice.
			if (child.activeInHierarchy)
			{
				float childXPos = child.transform.localPosition.x;
				if (x >= childXPos)
				{
					WeaponUnlockIcon wui = child.GetComponent<WeaponUnlockIcon> ();
					m_buildingGUI.OpenWeapon(wui.m_weaponId, addNewWeaponBlink);
					// Popup x is 15 units past the bar end, clamped to 142..1725.
					float newWeaponPos = x + 15;
					if (newWeaponPos < 142)
					{
						newWeaponPos = 142;
					}
					if (newWeaponPos > 1725)
					{
						newWeaponPos = 1725;
					}

					child.SetActive (false);
					if (addOpenAnimation)
					{
						UISounds.NewWeaponOpen ();
						Image weaponIcon = child.GetComponent<Image> ();
						string weaponName = m_buildingGUI.GetWeaponNameById (wui.m_weaponId);
						m_newWeapons.AddWeapon (weaponName, weaponIcon, newWeaponPos);
						// With animation only the first qualifying icon opens per call, and the
						// next ones wait for later calls from SetPrc.
						break;
					}
				}
			}
		}
	}
}
