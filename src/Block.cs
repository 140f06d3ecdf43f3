using UnityEngine;

/// <summary>
/// Block in the centre zone that other weapons mount on. Its four face zones are handed to the
/// grid; the top and bottom faces are offered from level 2. In play it is a wall: parts hitting it
/// take damage in RagdollPart, so it does not attack itself.
/// </summary>
public class Block : BaseWeapon
{
	Animator m_animator;

	protected override void Start()
	{
		base.Start();
		m_animator = GetComponent<Animator>();

		GameObject left = transform.Find("block_left").gameObject;
		GameObject right = transform.Find("block_right").gameObject;
		GameObject top = transform.Find("block_top").gameObject;
		GameObject bottom = transform.Find("block_bottom").gameObject;
		// The faces stay hidden until the grid shows them for a weapon being placed.
		left.SetActive(false);
		right.SetActive(false);
		top.SetActive(false);
		bottom.SetActive(false);
		m_grid.SetBlockZones(gameObject, left, right, top, bottom);
		// After a load the weapons on its faces were made before it: they become its children again.
		m_grid.SetOnblockObjectParentToBlock();
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true, false);
	}

	/// <summary>
	/// The collider stays on, as the block is a wall for the ragdoll, and no attack cycle starts.
	/// </summary>
	public override void PlayMode()
	{
	}

	/// <summary>
	/// Called by the grid on every frame while a mounted weapon aims.
	/// </summary>
	public void SetEvil()
	{
		m_animator.SetBool("evil", true);
	}

	protected override void ResetForBuildingMode()
	{
		m_animator.SetBool("evil", false);
	}
}
