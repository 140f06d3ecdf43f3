/*
 * Floating damage number: Init writes the value into text and shadow meshes and sets their sort
 * order, then Update drifts the object upward and destroys it after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageDone : MonoBehaviour
{
	private Vector2 m_aim;
	private float m_damage;
	private float m_speed = 4f;
	private float m_lifeTime = 1f;
	private float m_mul = 0.1f;

	private TextMesh m_text;
	private TextMesh m_shadow;

	public void Init( float damage )
	{
		// The aim vector times m_speed gives an initial rise of 4 units per second; Update
		// multiplies it by 0.95 each frame, so the slowdown depends on frame rate.
		m_aim = new Vector2( 0f, 4f / m_speed );

		m_damage = damage;

		m_shadow = transform.Find("shadow").GetComponent <TextMesh>();
		m_shadow.text = string.Empty + (int)(damage);

		Renderer rend = transform.Find("shadow").GetComponent <Renderer>();
		// The shadow sorts at 31 and the text at 1000 in the same "FX" layer, so the text draws
		// over its shadow.
		rend.sortingOrder = 31;
		rend.sortingLayerName = "FX";

		m_text = transform.Find("text").GetComponent <TextMesh>();
		m_text.text = string.Empty + (int)(damage);

		rend = transform.Find("text").GetComponent <Renderer>();
		rend.sortingOrder = 1000;
		rend.sortingLayerName = "FX";
	}

	void Update()
	{
		Vector3 pos = transform.position;
		pos.x += m_aim.x * Time.deltaTime * m_speed;
		pos.y += m_aim.y * Time.deltaTime * m_speed;
		transform.position = pos;

		m_aim = m_aim * 0.95f;

		m_lifeTime -= Time.deltaTime;

		if( m_lifeTime < 0f )
		{
			Destroy( gameObject );
		}
	}
}
