/*
 * Drives one fish that swims inside the water pool it is parented to: it wanders between random
 * points, chases ragdoll parts that WaterPool lists as on the water, and on trigger contact
 * latches onto a Player part and bites it until its ammo runs out, the part dies or it leaves the
 * pool. Start reads pool size from the parent's GridElement and shares WaterPool's part list,
 * blackList and fishOnRagdoll counter. FixedUpdate moves a free fish, Update handles a latched
 * one, and Reset returns a latched fish to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Fish : MonoBehaviour {

	[SerializeField]
	private int m_ammo;
	[SerializeField]
	private int m_ammoMax;

	/// <summary>
	/// Distance moved per FixedUpdate step while swimming; the chase speed 0.03 temporarily
	/// replaces it.
	/// </summary>
	private float m_speed = 0.005f;
	/// <summary>
	/// Degrees turned per FixedUpdate step while rotating toward m_targetAngle.
	/// </summary>
	private float m_angleSpeed = 8;

	/// <summary>
	/// Fish position relative to the pool's top-left corner, so y is zero at the top and negative
	/// below it.
	/// </summary>
	private Vector2 m_localPos = new Vector2();
	private Vector2 m_poolTopLeftPoint = new Vector3();
	private Vector2 m_poolSize = new Vector2();
	/// <summary>
	/// Margin kept from the pool edges; targets use the full or half margin, clamping uses half.
	/// </summary>
	private float m_offsetWater = 0.9f;

	private List<SpriteRenderer> 	m_arrSprites = new List<SpriteRenderer>();
	private Rigidbody2D 			m_rigidbody;
	private GameObject 				m_waterPool;
	private Vector2 				m_targetPoint = new Vector2();
	private Vector3					m_tempFishPos = new Vector3();

	private float 					m_angle = 0;
	private float 					m_targetAngle;
	private Vector2 				m_direction = new Vector2();
	/// <summary>
	/// True while chasing a ragdoll part; m_attack instead means the fish is already latched onto
	/// one.
	/// </summary>
	private bool					m_attacking = false;
	private bool 					m_isTurning = true;
	private	int						m_angleDirection = 1;

	private float					m_attakingDaley = 0.5f;

	private bool					m_attack = false;

	private List<GameObject> 		m_arrPartOnWater;
	/// <summary>
	/// Shared with WaterPool; holds one entry per latch, so a part can appear more than once.
	/// </summary>
	private List<GameObject> 		m_blackList;
	private List<int> 				m_startSortingOrder = new List<int>();

	private Animator 				m_fishAnimator;

	private float 					m_attackDelay;
	private int						m_index;
	private int						m_offsetStepInOrder = 1;

	private bool 					m_dead;

	private GameObject 				m_ragdollPart;

	private float 					m_currentAttakingDaley;
	private bool 					m_canAttack;

	private float 					m_currentAttackDelay = 0;
	private int 					m_offset = 0;

	void Awake() {
		CraeteSpritesArray(gameObject);
	}

	// Use this for initialization
	void Start () {
		m_fishAnimator = transform.Find("fish_holder 1").Find("fish_animation").gameObject.GetComponent<Animator>();
		m_waterPool = transform.parent.gameObject;

		// Pool size in world units is the grid size divided by 20.
		m_poolSize.Set((float)(m_waterPool.GetComponent<GridElement>().sizeX / 20), (float)(m_waterPool.GetComponent<GridElement>().sizeY / 20));

		m_localPos.x = Random.Range(m_offsetWater, m_poolSize.x - m_offsetWater);
		m_localPos.y = Random.Range(-m_poolSize.y + m_offsetWater, 0 - m_offsetWater);

		NextTarget();

		m_arrPartOnWater = m_waterPool.GetComponent<WaterPool>().arrRogdollPartOnWater;
		m_blackList 	 = m_waterPool.GetComponent<WaterPool>().blackList;
		m_attackDelay = m_waterPool.GetComponent<WaterPool>().fishAttackDelay;

		m_rigidbody		 = gameObject.GetComponent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update () {
		
		// A fish with no ammo left is frozen in place on its part.
		if(m_dead)
			return;

		if(Game.state == "build") {
			UpdatePoints();
		} else {
			UpdateFhishInBody();
		}
	}

	void FixedUpdate() {

		// Latched or dead fish follow their parent transform, so free movement is skipped.
		if(m_attack || m_dead) 
			return;

		SetPosition();
		UpdateFishPosition();	

		UpdateAttackRagdoll();	
	}

	public int ammo
	{
		get 
		{
			return m_ammo;
		}
		set
		{
			m_ammo = value;
		}
	}

	public int index
	{
		get 
		{
			return m_index;
		}
		set
		{
			m_index = value;
		}
	}

	/// <summary>
	/// The pool corner is only refreshed in the "build" state, since the pool can be moved there.
	/// </summary>
	void UpdatePoints() {
		m_poolTopLeftPoint = m_waterPool.transform.position;
	}

	void UpdateFishPosition() {

		// A fish first rotates in place toward its new target, then swims straight; a chasing fish
		// skips the rotation and steers directly.
		if(m_isTurning && !m_attacking) {

			m_angle += m_angleSpeed * m_angleDirection;

			if(m_angle > 360)
				m_angle -= 360;

			if(m_angle < 0)
				m_angle += 360;
	
			// A tolerance of 9 degrees stops the 8-degree steps from overshooting forever; e.g.
			// angle 355 turning +1 wraps to 3, and a target of 2 then snaps.
			if(Mathf.Abs(m_angle - m_targetAngle) < m_angleSpeed + 1) {
				m_isTurning = false;
				m_angle = m_targetAngle;
			}
		} else {
			
			m_direction.x = m_targetPoint.x - m_localPos.x;
			m_direction.y = m_targetPoint.y - m_localPos.y;
			// 57.29578 converts radians to degrees; the result can be negative, which NextTarget
			// normalizes.
			m_angle = Mathf.Atan2(m_direction.y, m_direction.x) * 57.29578f;
			float magnitude = m_direction.magnitude;
			m_direction.Normalize();
			m_direction *= m_speed;
			m_localPos += m_direction; 

			// The distance is measured before the step, so the fish picks a new target once it is
			// within 0.05.
			if(magnitude <= 0.05)
				NextTarget();	

			SetPosition();
		}

		transform.rotation = Quaternion.AngleAxis(m_angle, Vector3.forward);

	}

	void NextTarget() {

		// A chasing fish keeps the part position set by UpdateAttackRagdoll as its target.
		if(m_attacking)
			return;

		m_targetPoint.x = Random.Range(m_offsetWater, m_poolSize.x - m_offsetWater / 2);
		m_targetPoint.y = Random.Range(-m_poolSize.y + m_offsetWater, 0 - m_offsetWater / 2);

		m_isTurning = true;
		m_direction = m_targetPoint - m_localPos;
		m_targetAngle = Mathf.Atan2(m_direction.y, m_direction.x) * 57.29578f;

		if(m_targetAngle < 0)
			m_targetAngle = 360 + m_targetAngle;

		if(m_angle < 0)
			m_angle = 360 + m_angle;

		// Chooses the shorter way round: angle 350 and target 10 give -340 + 360 = 20, so it turns
		// +1.
		float angleDiff = m_targetAngle - m_angle;

		if(angleDiff < 0)
			angleDiff += 360;

		if(angleDiff < 180) {
			m_angleDirection = 1;
		} else {
			m_angleDirection = -1;
		} 
	}

	void SetPosition() {
	
		bool isChangeDirection = false;

		// Clamps the fish inside the pool with half the margin on every side, y ranging from
		// -sizeY + margin/2 up to -margin/2.
		if(m_localPos.x > m_poolSize.x - m_offsetWater / 2) {
			m_localPos.x = m_poolSize.x - m_offsetWater / 2;
			isChangeDirection = true;
		}

		if(m_localPos.x < m_offsetWater / 2) {
			m_localPos.x = m_offsetWater / 2;
			isChangeDirection = true;
		}

		if(m_localPos.y < -m_poolSize.y  + m_offsetWater / 2) {
			m_localPos.y = -m_poolSize.y  + m_offsetWater / 2;
			isChangeDirection = true;
		}

		if(m_localPos.y > 0 - m_offsetWater / 2) {
			m_localPos.y = 0 - m_offsetWater / 2;
			isChangeDirection = true;
		}

		
		m_tempFishPos.x = m_poolTopLeftPoint.x + m_localPos.x;
		m_tempFishPos.y = m_poolTopLeftPoint.y + m_localPos.y;

		

		// Latched fish are positioned by their parent, not by the pool coordinates.
		if(!m_attack) {
			gameObject.transform.position = m_tempFishPos;
		}
	}

	public void AttackRagdoll(GameObject _part) {
	
		// A fish already chasing a part ignores new requests.
		if (m_ragdollPart != null)
			return;

		m_ragdollPart = _part;
		m_speed = 0.03f;
		m_attacking = true;
	}

	public void StopAttack() {
		m_ragdollPart = null;
		m_attacking = false;
		m_speed = 0.005f;
		NextTarget();
	}

	void OnTriggerEnter2D(Collider2D _collider) {
		if(Game.state == "build")
			return;

		if(_collider.gameObject.tag == "Player" && _collider.gameObject.GetComponent<RagdollPart>().isDead)
			return;

		if(_collider.gameObject.tag == "Player" && _collider.gameObject.name != "body2") {
			// Skips a part that is already in the blacklist at least twice, so at most two fish
			// latch onto the same part.
			if(m_blackList.IndexOf(_collider.gameObject) >= 0 && m_blackList.LastIndexOf(_collider.gameObject)!= m_blackList.IndexOf(_collider.gameObject))
				return;
				
			gameObject.GetComponent<Collider2D>().enabled = false;
			m_attack = true;

			// Reparents onto the part so the fish moves with it; the side it touched sets facing
			// and whether it sits at a negative or positive x.
			transform.parent = _collider.gameObject.transform;

			int x = 1;

			if(transform.localPosition.x < 0) {
				x = -1;
				transform.localScale = new Vector3(1, 1, 1);
			} else {
				transform.localScale = new Vector3(-1, 1, 1);
			}

			if(_collider.gameObject.name == "body0" || _collider.gameObject.name == "body1") {
				transform.localPosition = new Vector3(x * 0.3f,  Random.Range(-0.1f, 0.1f), 0);
			} else {
				transform.localPosition = new Vector3(x * 0.15f,  Random.Range(-0.1f, 0.1f), 0);
			}

			// The fish stops being simulated by physics once it rides the ragdoll.
			Destroy(gameObject.GetComponent<Rigidbody2D>());

			transform.localEulerAngles = Vector3.zero;

			m_blackList.Add(_collider.gameObject);

			m_fishAnimator.SetBool("attack", true);

			// Every exit path in UpdateFhishInBody decrements this counter again.
			m_waterPool.GetComponent<WaterPool>().fishOnRagdoll ++;
		}
	}

	public void Attack() {
		
		if(!m_canAttack)
			return;
	
		m_canAttack = false;
		
		// Picks a random part from the pool's list and switches to chase speed, even if another
		// part was being chased.
		if(m_arrPartOnWater.Count > 0) {
			m_speed = 0.03f;
			m_ragdollPart = m_arrPartOnWater[Random.Range(0, m_arrPartOnWater.Count)];
			m_attacking = true;
		}
	}

	void UpdateAttackRagdoll () {

		// Because this runs from FixedUpdate, Time.deltaTime is the fixed step, so an attack
		// attempt happens every 0.5 seconds.
		m_currentAttakingDaley += Time.deltaTime;

		if(m_currentAttakingDaley >=  m_attakingDaley) {
			m_currentAttakingDaley = 0;
			m_canAttack = true;
			Attack();
		}

		if(m_attacking) {
			// Converts the part's world position into pool-local coordinates for the movement
			// code.
			m_targetPoint = new Vector2(m_ragdollPart.transform.position.x - m_poolTopLeftPoint.x, m_ragdollPart.transform.position.y - m_poolTopLeftPoint.y);
		}

	}

	public void Reset () {

		// Must run before SetParent below, while the parent is still the part; List.Remove drops
		// only one of its blacklist entries.
		m_blackList.Remove(gameObject.transform.parent.gameObject);

		m_dead = false;
		m_attacking = false;
		m_attack = false;
		transform.SetParent(m_waterPool.transform);
		Ragdoll.SetActiveRecursively(gameObject, true);

		// Uses m_localPos, which callers update first when the fish left the pool, so the fish
		// reappears where it was.
		transform.localPosition = m_localPos;
		transform.localScale = Vector3.one;
		gameObject.GetComponent<Collider2D>().enabled = true;
		m_fishAnimator.SetBool("attack", false);
		NextTarget();

		ResetSortingOrder();

		m_ragdollPart = null;
	}

	void UpdateFhishInBody() {
	
		if(m_attack) {
			m_currentAttackDelay += Time.deltaTime;

			// Each bite waits m_attackDelay seconds taken from WaterPool and spends one ammo.
			if(m_currentAttackDelay >= m_attackDelay) {
				m_currentAttackDelay = 0;
				if(m_ammo > 0) {
					m_waterPool.GetComponent<WaterPool>().AttackRagdoll(transform.parent.gameObject.GetComponent<RagdollPart>(), 0);
					m_ammo --;
					if(transform.parent.gameObject.GetComponent<RagdollPart>().isDead) {
						Reset();
						StopAttack();
						m_waterPool.GetComponent<WaterPool>().fishOnRagdoll -= 1;
					}
				}
			}
			
			// Marks the fish dead once ammo is zero; Update then returns early, so the +100
			// sorting bump runs only once.
			if(m_ammo == 0) {
				m_dead = true;
				ChangeOrderInLayer(gameObject);
			}
			
			// Leaving the pool rectangle on either axis detaches the fish, keeping its current
			// offset as the new local position.
			if(transform.position.x > m_poolTopLeftPoint.x + m_poolSize.x ||
			   transform.position.x < m_poolTopLeftPoint.x) {
				m_localPos.x = transform.position.x - m_poolTopLeftPoint.x;
				m_localPos.y = transform.position.y - m_poolTopLeftPoint.y;
				Reset();
				StopAttack();
				m_waterPool.GetComponent<WaterPool>().fishOnRagdoll --;
			}
			
			else if(transform.position.y < m_poolTopLeftPoint.y - m_poolSize.y ||
			   transform.position.y > m_poolTopLeftPoint.y) {
				m_localPos.x = transform.position.x - m_poolTopLeftPoint.x;
				m_localPos.y = transform.position.y - m_poolTopLeftPoint.y;
				
				StopAttack();
				Reset();
				m_waterPool.GetComponent<WaterPool>().fishOnRagdoll -= 1;
			}
		}
	}

	/// <summary>
	/// Recursively raises the sorting order of every descendant sprite by 100, excluding _parent
	/// itself.
	/// </summary>
	void ChangeOrderInLayer(GameObject _parent) {

		int t_count = _parent.transform.childCount;

		for(int i = 0; i < t_count; i++) {
			
			GameObject child = _parent.transform.GetChild(i).gameObject;
			
			if(child.GetComponent<SpriteRenderer>() != null) {
				SpriteRenderer temp_sprite = child.GetComponent<SpriteRenderer>();
				temp_sprite.sortingOrder =  temp_sprite.sortingOrder + 100;
			}
			
			ChangeOrderInLayer(child);
		}
	}

	public void SetRenderOffset(string _layer = "", int _offset = 0, bool _isAdd = false) {
		
		// The step is multiplied by m_index on every call, so repeated calls compound it.
		m_offsetStepInOrder *= m_index;
		
		if(_isAdd) {
			for(int i = 0; i < m_arrSprites.Count; i++) {
				SpriteRenderer temp_render = m_arrSprites[i];
				temp_render.sortingOrder =  temp_render.sortingOrder + m_offsetStepInOrder;
				
				// Records the adjusted orders in the same order as m_arrSprites so
				// ResetSortingOrder can restore them by index.
				m_startSortingOrder.Add(m_arrSprites[i].sortingOrder);
			}
		} else {

			Transform temp_holder = transform.Find("fish_holder 1").Find("fish_animation");
		
			int body_order = temp_holder.Find("fish_body").Find("body").gameObject.GetComponent<SpriteRenderer>().sortingOrder;
			// Parts using _offset - (5 - old) end up at old + _offset - 5; e.g. _offset 20 and
			// body order 3 give 18, while the eye at 6 with plain addition gives 26.
			temp_holder.Find("fish_body").Find("body").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - body_order);
			
			temp_holder.Find("fish_ch").Find("fish_ch").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset +  temp_holder.Find("fish_ch").Find("fish_ch").gameObject.GetComponent<SpriteRenderer>().sortingOrder;
			
			temp_holder.Find("fish_ch0").Find("fish_ch0").gameObject.GetComponent<SpriteRenderer>().sortingOrder 
				= _offset - (5 - temp_holder.Find("fish_ch0").Find("fish_ch0").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
			
			temp_holder.Find("fish_fin").Find("fish_fin").gameObject.GetComponent<SpriteRenderer>().sortingOrder 
				= _offset - (5 - temp_holder.Find("fish_fin").Find("fish_fin").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
			
			temp_holder.Find("fish_fin0").Find("fish_fin0").gameObject.GetComponent<SpriteRenderer>().sortingOrder 
				= _offset - (5 - temp_holder.Find("fish_fin0").Find("fish_fin0").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
			
			temp_holder.Find("fish_fin1").Find("fish_fin1").gameObject.GetComponent<SpriteRenderer>().sortingOrder 
				= _offset - (5 - temp_holder.Find("fish_fin1").Find("fish_fin1").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
			
			temp_holder.Find("fish_eye").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset + temp_holder.Find("fish_eye").gameObject.GetComponent<SpriteRenderer>().sortingOrder;

			temp_holder.Find("fish_pupil").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset + temp_holder.Find("fish_pupil").gameObject.GetComponent<SpriteRenderer>().sortingOrder;

			temp_holder.Find("fish_finn").Find("GameObject").gameObject.GetComponent<SpriteRenderer>().sortingOrder = _offset - (5 - temp_holder.Find("fish_finn").Find("GameObject").gameObject.GetComponent<SpriteRenderer>().sortingOrder);
		} 

		// An empty layer name leaves every sprite on its current sorting layer.
		if(_layer != string.Empty) {
			for(int i = 0; i < m_arrSprites.Count; i++) {
				m_arrSprites[i].sortingLayerName = _layer;
			}
		}
	}

	/// <summary>
	/// Needs one recorded entry per sprite, which only the _isAdd branch of SetRenderOffset adds;
	/// otherwise the list index is out of range.
	/// </summary>
	void ResetSortingOrder() {
		for(int i = 0; i < m_arrSprites.Count; i++) {
			m_arrSprites[i].sortingOrder =  m_startSortingOrder[i];
		}
	}

	void SetRenderSprite(GameObject _parent, bool _isInPool) {
		
		if(!_isInPool) {
			// Places the fish one order below the given sprite when it is not in the pool.
			m_offset =  _parent.GetComponent<SpriteRenderer>().sortingOrder - 1;
		} 
	}

	/// <summary>
	/// Depth-first walk that collects descendant SpriteRenderers, excluding the root; this order is
	/// the index used by m_startSortingOrder.
	/// </summary>
	void CraeteSpritesArray(GameObject _parent) {
		for(int i = 0; i < _parent.transform.childCount; i++) {
			
			if(_parent.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>()) {
				m_arrSprites.Add(_parent.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>());
			}
			
			CraeteSpritesArray(_parent.transform.GetChild(i).gameObject);
		}
	}

	public void PlayMode() {
		// Refills ammo to its serialized maximum.
		m_ammo = m_ammoMax;
	}

	public int GetMaxAmmo() {
		return m_ammoMax;
	}
}
