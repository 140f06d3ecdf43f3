using UnityEngine;

/// <summary>
/// One post of a tesla pair, as MiniLaser is of a laser pair. The main post stretches its ray
/// (child "ray", with TeslaRay and a trigger box) to its partner; a live part crossing the ray
/// while the post is ready is shocked, and each hit takes ammo from both posts. RagdollPart reads
/// the level for the shock time.
/// </summary>
public class Tesla : BaseWeapon
{
	public GameObject connectedTesla = null;

	bool m_main = false;

	bool m_destroyConnected = true;

	GameObject m_ray;
	BoxCollider2D m_sensor;

	protected override void Start()
	{
		base.Start();
		m_ray = transform.Find("ray").gameObject;
		m_ray.GetComponent<TeslaRay>().SetTesla(this);
		m_sensor = m_ray.GetComponent<BoxCollider2D>();
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
		{
			case 1:
				break;
			case 2:
				m_gridElement.SetMyPlacementMode(GridData.zoneAllForBoss);
				break;
		}
		m_grid.SetZonesVisible(true);
	}

	protected override void Update()
	{
		base.Update();

		// Only the main post of a pair shows a ray.
		m_ray.SetActive(m_main && connectedTesla != null);
		if (!m_ray.activeSelf)
		{
			return;
		}

		// Worked in this post's local space, so a mirrored post (x scale -1) needs no special case:
		// the ray starts at radius_renderer and its box runs along its local x to the partner's.
		Vector3 start = m_center.transform.localPosition;
		Vector2 span = transform.InverseTransformPoint(connectedTesla.transform.Find("radius_renderer").position) - start;

		m_ray.transform.localPosition = start;
		m_ray.transform.localEulerAngles = new Vector3(0, 0, LightingSegment.GetAngle(span));
		m_sensor.size = new Vector2(span.magnitude, m_sensor.size.y);
		m_sensor.offset = new Vector2(span.magnitude / 2, 0);
	}

	public void SetAsMain()
	{
		m_main = true;
	}

	public bool GetDestroyConnected()
	{
		return m_destroyConnected;
	}

	public void ResetDestroyConnected()
	{
		m_destroyConnected = false;
	}

	public GameObject GetConnectedPart()
	{
		return connectedTesla;
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		base.Attack(_part, distance);

		// Each hit takes ammo from the partner's count too, so both posts run out together.
		connectedTesla.GetComponent<Tesla>().m_ammo--;
		SoundManager.PlayLightningStrike();
	}
}
