/*
 * Shows one body part's health as "life/max" text and as a bar whose X scale is the health ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageStat : MonoBehaviour
{
    private Text m_text;
    private GameObject m_bar;

    // Use this for initialization
    void Start ()
    {
        m_text = transform.Find("value").GetComponent<Text>();
        m_bar = transform.Find("bar").gameObject;
	}
	
	/// <summary>
	/// Finds its children on each call, so it works before Start; 45.7 of 100 shows "45/100" and a
	/// scale of 0.457, clamped at 0 from below but not at 1 from above.
	/// </summary>
	public void SetValues (float life, float maxLife)
    {
        m_text = transform.Find("value").GetComponent<Text>();
        m_bar = transform.Find("bar").gameObject;

        m_text.text = "" + (int)life + "/" + (int)maxLife;

        var scale = Mathf.Max(0f,life / maxLife);
        m_bar.transform.localScale = new Vector3(scale, m_bar.transform.localScale.y);
	}
}
