using UnityEngine;

/// <summary>
/// One teleport of a pair, made by TeleportManager. It does not attack: in play a live part that
/// enters it sends the whole ragdoll to its partner.
/// </summary>
public class Teleport : BaseWeapon
{
	bool m_first;
	bool m_isExit;

	public void Init(bool isFirst)
	{
		m_first = isFirst;
	}

	public bool IsFirst()
	{
		return m_first;
	}

	/// <summary>
	/// No aim and shot cycle starts; the teleport's box is its trigger.
	/// </summary>
	public override void PlayMode()
	{
		m_collider.isTrigger = true;
	}

	/// <summary>
	/// Moves every live part by the offset that takes the part that came in to the partner,
	/// velocities kept. The ragdoll is marked as passing, so the partner does not send it back;
	/// the partner clears the mark when a part leaves it.
	/// </summary>
	protected override void OnTriggerEnter2D(Collider2D _collider)
	{
		base.OnTriggerEnter2D(_collider);
		if (Game.state != Game.PLAY_MODE || _collider.gameObject.tag != "Player")
			return;
		RagdollPart entering = _collider.gameObject.GetComponent<RagdollPart>();
		GameObject partner = GameObject.Find("Managers").GetComponent<TeleportManager>().GetPair(gameObject);
		Ragdoll ragdoll = entering.GetRagdoll();
		if (entering.isDead || !partner || ragdoll.isTeleportation)
			return;
		ragdoll.BeforeTeleportation();
		m_isExit = false;
		partner.GetComponent<Teleport>().m_isExit = true;
		Vector2 offset = partner.transform.position - _collider.transform.position;
		foreach (RagdollPart part in ragdoll.GetPartsOfRagdoll())
			part.rigidbody.position += offset;
	}

	void OnTriggerExit2D(Collider2D _collider)
	{
		if (m_isExit && _collider.gameObject.tag == "Player")
		{
			m_isExit = false;
			_collider.gameObject.GetComponent<RagdollPart>().GetRagdoll().AfterTeleportation();
		}
	}
}
