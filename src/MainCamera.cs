/*
 * Each frame, sizes the persistent main camera to the canvas and publishes the resulting view
 * offsets, scale and canvas size in static fields for other code. It also jiggles the camera
 * briefly when Shake is called. It switches the culling mask between a fatality view and the
 * normal view, together with the background. It zooms between menu and game by stepping a shared
 * scaler that UpdateScreenSize reads every frame.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour {

	public static float HALF_DELTA_Y = 0;
	public static float HALF_DELTA_X = 0;
	public static float GAME_SCALE_Y = 1;
	public static float GAME_SCALE_X = 1;
	public static float REAL_WIDTH   = 1920;
	public static float REAL_HEIGHT  = 1280;

	/// <summary>
	/// The current scaler starts at the menu value, so the first frames are sized for the menu;
	/// being static, it is shared by all instances.
	/// </summary>
	private static float m_mainMenuScaler = 1.3f;
	private static float m_currentMenuScaler = m_mainMenuScaler;

	private Canvas m_canvas;
	private Camera m_camera;
	private GameBackground m_back;

	private bool   m_inShake = false;
	private float  m_shakeForce = 0;
	private float  m_shakeTime;
	private const float MAX_SHAKE_TIME = 0.1f; //used for not continuous shake

	// Use this for initialization
	void Start () {
		m_camera = GameObject.Find("Main Camera").gameObject.GetComponent<Camera>();
		m_canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		m_back   = GameObject.Find("GameBackground").GetComponent<GameBackground>();

		UpdateScreenSize();
		DontDestroyOnLoad(this);
	}

	void UpdateScreenSize(){
		RectTransform rect 		= m_canvas.transform as RectTransform;
		// k matches the canvas aspect to the camera aspect around a base size of 5.4. Example: a
		// 1920x1280 canvas (1.5) on a 16:9 camera (about 1.778) gives k of about 4.556, so at
		// scaler 1 the view is 911.25 by 1620 pixels and HALF_DELTA_X = (1620 - 1920) / 2 = -150.
		float k = rect.sizeDelta.x/rect.sizeDelta.y * 5.4f / m_camera.aspect;
		float realOrtSize = k * m_currentMenuScaler;
		
		// Above an aspect of 1.8, the size is fixed at 5.4 times the scaler instead.
		if (m_camera.aspect > 1.8f) {
			realOrtSize = 5.4f* m_currentMenuScaler;
		}
				
		m_camera.orthographicSize = realOrtSize;
		float viewHeight = m_camera.orthographicSize * 2.0f * 100f; //because 1 unit  = 100 pixel
		float viewWidth = viewHeight * m_camera.aspect; //because resolution

		GAME_SCALE_X = Screen.width / viewWidth;
		HALF_DELTA_Y = (viewHeight - rect.sizeDelta.y)/2f;
		HALF_DELTA_X = (viewWidth - rect.sizeDelta.x)/2f;
		REAL_WIDTH   = rect.sizeDelta.x;
		REAL_HEIGHT  = rect.sizeDelta.y;	
	}

	// Update is called once per frame
	void Update () {
		if (m_inShake == true){
			m_shakeTime -= Time.deltaTime;
			if (m_shakeTime<0){
				m_inShake = false;
				this.transform.localPosition = new Vector3(0,0,this.transform.localPosition.z);
			}else{
				// Each axis gets a fresh random offset from 0 to m_shakeForce every frame, so the
				// camera only moves right and up from its rest point until the 0.1 s run out.
				float shakeThisX = Random.Range(0.0f,m_shakeForce);
				float shakeThisY = Random.Range(0.0f,m_shakeForce);
				this.transform.localPosition = new Vector3(shakeThisX,shakeThisY,this.transform.localPosition.z);
			}
		} 
		// Runs every frame so that scaler changes made by the zoom coroutines show up.
		UpdateScreenSize();
	}

	public void Shake(int weaponType){
		m_shakeTime  = MAX_SHAKE_TIME;
		m_inShake    = true;
		m_shakeForce = 0.028f;
		if (weaponType == PlacementGrid.BARREL){
			m_shakeForce = 0.05f;
		}
	}

	public void FatalityMode(){
		int fatalityMask = LayerMask.GetMask("UI","ragdoll", "ragdoll_arms","ragdoll_legs","background","fatality","decals");
		m_camera.cullingMask = fatalityMask;
		m_back.ShowBlack();
	}

	public void NormalMode(){
		int mask = LayerMask.GetMask("Default",
									 "TransparentFX",
		                             "Ignore Raycast",
		                             "Water",
		                              "UI",
		                             "walls",
		                             "ragdoll",
		                             "weapon", 
		                             "ragdoll_arms", 
		                             "ragdoll_legs",
		                             "bullet",
		                             "weaponIgnoreWalls",
		                             "background",
		                             "fatality",
		                             "placement_grid",
		                             "ignore_collision",
		                             "decals",
		                             "ignoreRagdoll",
		                             "bullet_ignore_ragdoll");
		m_camera.cullingMask = mask;
		m_back.ShowNormal();
	}
	/// <summary>
	/// CAMERA SCALE TO MENU
	/// </summary>
	public void GoToMenu(){
		StopAllCoroutines();
		StartCoroutine(CameraScaleToMenu());
	}

	public void GoToGame(){
		StopAllCoroutines();
		StartCoroutine(CameraScaleToGame());
	}

	private IEnumerator CameraScaleToMenu (){
		// Steps of 0.02 per frame plus the clamp let the exact comparison end: going from 1 to 1.3
		// takes about 15 frames.
		while (m_currentMenuScaler != m_mainMenuScaler){
			m_currentMenuScaler += 0.02f;
			if (m_currentMenuScaler > m_mainMenuScaler) {
				m_currentMenuScaler = m_mainMenuScaler;
			}
			yield return null;
		}
	}

	private IEnumerator CameraScaleToGame(){
		// GoToMenu and GoToGame stop the other zoom first, so only the latest one runs.
		while (m_currentMenuScaler != 1f){
			m_currentMenuScaler -= 0.02f;
			if (m_currentMenuScaler < 1f) {
				m_currentMenuScaler = 1f;
			}
			yield return null;
		}
	}
}
