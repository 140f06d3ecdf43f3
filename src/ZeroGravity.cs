using UnityEngine;
using System.Collections;

/// <summary>
/// Zero-gravity field in the centre zone. A live part entering its sensor (child "sensor") switches
/// the ragdoll's gravity off for m_zeroGTime seconds; each switch spends one ammo, and the field
/// does not switch again while it is on.
/// </summary>
public class ZeroGravity : BaseWeapon
{
	[Space(10)]
	[SerializeField]
	float m_zeroGTime = 5;

	bool m_inZeroG;

	protected override void Start()
	{
		base.Start();
		transform.Find("sensor").GetComponent<ZeroGSensor>().Init(this);
	}

	/// <summary>
	/// The sensor does the work, so no aim and shot cycle starts.
	/// </summary>
	public override void PlayMode()
	{
		m_collider.enabled = false;
	}

	public void Trigger(RagdollPart part)
	{
		if (Game.state != Game.PLAY_MODE || m_inZeroG || m_ammo <= 0)
		{
			return;
		}
		m_inZeroG = true;
		m_ammo--;
		p_game.ZeroG();
		StartCoroutine(EndZeroG());
	}

	IEnumerator EndZeroG()
	{
		yield return new WaitForSeconds(m_zeroGTime);
		m_inZeroG = false;
		p_game.ReduceZeroG();
	}

	protected override void ResetForBuildingMode()
	{
		// The ragdoll is replaced after the round, so a field still on is simply dropped.
		StopAllCoroutines();
		m_inZeroG = false;
	}
}
