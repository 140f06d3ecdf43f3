/*
 * Drives the stop-game button's Animator through its blink and shown bools; Init must run first
 * because it looks up that Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameGUI : MonoBehaviour
{
	private Animator m_stopButtonAnim;

	public void Init()
	{
		m_stopButtonAnim = transform.Find ("b_StopGame").GetComponent<Animator> ();
	}

	public void StartButtonBlink()
	{
		m_stopButtonAnim.SetBool ("blink", true);
	}

	public void StopButtonBlink()
	{
		m_stopButtonAnim.SetBool ("blink", false);
	}

	public void ShowStopButton()
	{
		m_stopButtonAnim.SetBool ("shown", true);
	}
}
