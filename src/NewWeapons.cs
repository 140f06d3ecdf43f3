/*
 * Shows a stack of new-weapon cards. AddWeapon moves the container to the given x and appends each
 * card below the last. HideLastWeapon removes the top card, after which Update slides the rest up
 * until the new top reaches y 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewWeapons : MonoBehaviour
{
	public GameObject m_newWeaponPrefab;

	private const float SIZE_Y = 87f;

	private bool m_needChangePos;

	private List<GameObject> m_newWeapons = new List<GameObject>();

    // Use this for initialization
    void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_needChangePos)
		{
			float move = 0f;
			if (m_newWeapons.Count > 0)
			{
				move = m_newWeapons [0].transform.localPosition.y;
				// Each frame the cards move by 10% of the top card's offset. For example, -87
				// moves 8.7, then 7.83, and so on. Once the step drops under 0.1, the whole
				// remaining offset is applied and sliding stops.
				move *= 0.1f;
				// Only the top card shows its triangle. AddWeapon hides it on later cards and this
				// line turns it on for the new top.
				m_newWeapons [0].transform.Find ("bg").Find ("triangle").gameObject.SetActive (true);
				if (Mathf.Abs (move) < 0.1f)
				{
					move = m_newWeapons [0].transform.localPosition.y;
					m_needChangePos = false;
				}
			}
			for (int i = 0; i < m_newWeapons.Count; i++)
			{
				RectTransform rt = m_newWeapons [i].transform as RectTransform;
				rt.localPosition = new Vector3(-155, rt.localPosition.y - move, 0f);
			}
		}
	}

	public void AddWeapon(string text, Image icon, float posX)
	{
		RectTransform rt = gameObject.transform as RectTransform;
		rt.localPosition = new Vector3(posX, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

		GameObject go = Instantiate(m_newWeaponPrefab, rt);

		RectTransform newWRt = go.transform as RectTransform;
		go.transform.localScale = new Vector3(1f, 1f, 1f);

		float posY = 0f;
		if (m_newWeapons.Count > 0)
		{
			// Each new card goes SIZE_Y below the current y of the last card.
			posY = m_newWeapons [m_newWeapons.Count - 1].transform.localPosition.y - SIZE_Y;
			go.transform.Find ("bg").Find ("triangle").gameObject.SetActive (false);
		}
		newWRt.localPosition = new Vector3(-155, posY, 0f);

		Image newWeaponIcon = go.transform.Find ("bg").Find ("icon").GetComponent<Image> ();
		Text newWeaponText = go.transform.Find ("bg").Find ("name").GetComponent<Text> ();
		newWeaponText.text = text;
		newWeaponIcon.sprite = icon.sprite;

		go.GetComponent<Animator> ().SetTrigger ("need_show");

		m_newWeapons.Add (go);
	}

	public void HideLastWeapon()
	{
		m_needChangePos = true;
		// Removes index 0, the oldest card, so at least one card must exist.
		Destroy (m_newWeapons [0]);
		m_newWeapons.RemoveAt (0);
	}
}
