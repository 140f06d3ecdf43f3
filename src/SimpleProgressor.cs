/*
 * Draws a bar whose child sprite is scaled along x to the fraction SetVals last gave, recomputed
 * every frame; two colour presets recolour it.
 */
using UnityEngine;

public class SimpleProgressor : MonoBehaviour {

	public int m_currVal;
	public int m_maxVal;
	SpriteRenderer m_barSprite;
	GameObject m_bar;
	float m_originalScaleX = 1.0f;
	public static Color myGreen = new Color(0.0f, 1.0f, 0.298f, 1.0f);
	public static Color myRed = new Color(1.0f, 0.91f, 0.25f, 1.0f);

	void Start () {
		m_bar = transform.Find("bar").gameObject;
		m_barSprite = m_bar.GetComponent<SpriteRenderer>();
		// The starting width counts as full, so the bar never stretches past its authored size.
		m_originalScaleX = m_bar.transform.localScale.x;
	}

	void Update () {
		// A max of 0 gives Infinity or NaN; the clamps below catch Infinity, and NaN is taken as
		// empty.
		float progress = (float)m_currVal / (float)m_maxVal;
		if(progress < 0 || float.IsNaN(progress)){
			progress = 0;
		}
		if(progress > 1){
			progress = 1;
		}
		// Example: 30 of 120 gives 0.25, so the bar is a quarter of its full width; y and z stay
		// as they are.
		m_bar.transform.localScale = new Vector3(progress * m_originalScaleX, m_bar.transform.localScale.y, m_bar.transform.localScale.z);
	}

	public void SetActive(bool flag){
		gameObject.SetActive(flag);
	}

	public void SetVals(int curr, int max){
		m_currVal = curr;
		m_maxVal = max;
	}	

	public void SetBarColorMoreAmmo(){
		m_barSprite.color = myRed;
	}

	public void SetGreenBarColor()
	{
		m_barSprite.color = myGreen;
	}

}
