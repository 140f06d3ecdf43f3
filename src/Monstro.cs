using UnityEngine;

/// <summary>
/// Monster in the centre zone. Its body (child "Bugs", with the rigidbody) is pushed by explosions
/// and springs, and it bites the nearest part within attack radius through the base shot. Building
/// mode puts the body back.
/// </summary>
public class Monstro : BaseWeapon
{
	Rigidbody2D m_body;
	Vector3 m_bodyPos;

	protected override void Start()
	{
		base.Start();
		m_body = transform.Find("Bugs").GetComponent<Rigidbody2D>();
		m_bodyPos = m_body.transform.localPosition;
	}

	public Vector2 GetPosition()
	{
		return m_body.position;
	}

	public void Kick(Vector2 impulse)
	{
		m_body.AddForce(impulse, ForceMode2D.Impulse);
	}

	public void AddImpulse(Vector2 impulse)
	{
		m_body.AddForce(impulse, ForceMode2D.Impulse);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Shot(_part, distance);
		// The base shot leaves the weapon in S_SHOT_ANIM; no clip is waited for, so it reloads now.
		ChangeState(S_AIM);
	}

	protected override void ResetForBuildingMode()
	{
		m_body.velocity = Vector2.zero;
		m_body.transform.localPosition = m_bodyPos;
	}
}
