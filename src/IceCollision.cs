/*
 * Handles an ice bullet's trigger hits. A first wall hit stops the bullet, leaves a frost object
 * showing one random variant and swaps the bullet's "full" child for its "stick" child. A hit on a
 * player part parents the bullet to that part and asks the gun given through SetGun to deal
 * damage. Either hit removes the bullet's Rigidbody2D and BoxCollider2D and starts Dispose, which
 * removes the bullet and its frost after m_timeToDestroy seconds.
 */
using UnityEngine;
using System.Collections;

public class IceCollision : MonoBehaviour {

	[SerializeField]
	private GameObject m_frostPref;

	private BulletStat m_bulletStat;
	private icegun	   m_icegun;
	private GameObject m_frost;
	private float      m_timeToDestroy = 1.5f;

	// Use this for initialization
	void Start () {
		m_bulletStat = this.gameObject.GetComponent<BulletStat>();
		this.transform.Find("stick").gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D _collider){
		// The m_frost check means only the first wall contact creates frost.
		if (_collider.gameObject.tag == "walls" && m_frost == null){
			Destroy(this.gameObject.GetComponent<Rigidbody2D>());
			Destroy (this.gameObject.GetComponent<BoxCollider2D>());
			StartCoroutine(Dispose());
			CreateFrost(_collider.bounds);
			this.transform.Find("full").gameObject.SetActive(false);
			this.transform.Find("stick").gameObject.SetActive(true);
		}
		if (_collider.gameObject.tag == "Player") {
			Destroy(this.gameObject.GetComponent<Rigidbody2D>());
			Destroy (this.gameObject.GetComponent<BoxCollider2D>());
			StartCoroutine(Dispose());
			transform.parent = _collider.gameObject.transform;
			// SetGun must have been called before a player is hit.
			m_icegun.DealDamage(_collider.gameObject.GetComponent<RagdollPart>());
		}
	}

	public void SetGun(icegun _gun){
		m_icegun = _gun;
	}

	private void CreateFrost(Bounds _bounds){
		// Random.Range with ints excludes the upper bound, so the shown index is 0, 1 or 2, and
		// every other child of the frost instance is deactivated.
		int shownChild = Random.Range(0,3);
		m_frost = Instantiate(m_frostPref);
		for (int i=0; i<m_frost.transform.childCount;i++){
			if (i!=shownChild){
				m_frost.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		
		m_frost.transform.position = this.transform.TransformPoint(new Vector3(0.1f,0f,0f));

		if (_bounds.min.x > this.transform.position.x){
			m_frost.transform.eulerAngles = new Vector3(0f,0f,180);
		}else if (_bounds.max.x < this.transform.position.x){
			m_frost.transform.eulerAngles = new Vector3(0f,0f,180);
		}else if (_bounds.min.y > this.transform.position.y){
			///down
			m_frost.transform.eulerAngles = new Vector3(0f,0f,270);
		}else if (_bounds.max.y < this.transform.position.y){
			///up
			m_frost.transform.eulerAngles = new Vector3(0f,0f,270);
		}

	}
	
	private IEnumerator Dispose(){
		yield return new WaitForSeconds(m_timeToDestroy);
		Destroy(m_frost);
		Destroy(this.gameObject);
	}
}
