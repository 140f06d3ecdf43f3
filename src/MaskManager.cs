/*
 * Renders the mask and decal cameras for a single frame on demand and toggles its child mask
 * objects. NeedGenerateMask sets a flag that LateUpdate turns into a GenerateMask call. That call
 * enables both cameras only while the shared static needMask is positive, and the next Update
 * disables them again. SetOn activates or deactivates all children after a short coroutine delay,
 * and SetParameters places and sizes the two quads.
 */
using UnityEngine;
using System.Collections;

public class MaskManager : MonoBehaviour {

	private GameObject m_maskBack; //object without parent for back mask
	private GameObject m_maskDecal; //object without parent for decl mask
	private bool       m_needGenerateMask; // if need generate mask - JUST FLAG

	private Camera m_cameraMask;
	private Camera m_cameraDecal;

	private bool m_hideCam = false;

	private static int m_needMask = 0;
	public static int needMask{
		get{
			return m_needMask;
		}
		set{
			m_needMask = value;
		}
	}

	private bool m_isParameterSet = false;
	private float m_parameterSetOffset = 0f;
	private bool m_isMaskGenerated = false;
	
	// Use this for initialization
	void Start () 
	{
		m_cameraMask = transform.Find("MaskCamera").GetComponent<Camera>();
		m_cameraDecal = transform.Find("DecalCamera").GetComponent<Camera>();
		m_maskBack = transform.Find("backForSpike").gameObject;
		m_maskDecal = transform.Find("deculForMask").gameObject;		
		SetOn(false);
	}

	void Update(){
		// Cameras enabled in the previous LateUpdate are switched off here, so they render for one
		// frame.
		if (m_hideCam){
			m_cameraMask.enabled 	= false;
			m_cameraDecal.enabled 	= false;
			m_hideCam 				= false;
		}
		// m_parameterSetOffset starts at 0, so the first Update applies the parameters once.
		if (!m_isParameterSet){
			m_parameterSetOffset-=Time.deltaTime;
			if (m_parameterSetOffset <= 0){
				m_isParameterSet = true;
				SetParameters();
			}
		}
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if (m_needGenerateMask){
			m_needGenerateMask = false;
			GenerateMask();
		}
	}
	
	/// <summary>
	/// GenerateMask - generate mask when play decal system - active, show splash on back of screen , hide and set to false
	/// </summary>
	public void GenerateMask()
	{
		if (needMask <= 0) {
			return;
		}
		m_cameraMask.enabled 	= true;
		m_cameraDecal.enabled 	= true;
		m_hideCam 				= true;
	}
	
	public void Restart () 
	{
		SetMaskDecalLayer(false);
	}

	public void NeedGenerateMask()
	{
		if (!m_isMaskGenerated) {
			SetOn (true);
		}
		m_needGenerateMask = true;
	}

	public void SetOn(bool _val){

		// SetOn(false) also queues a mask render. If the mask was off, NeedGenerateMask first
		// calls SetOn(true), whose coroutine StopAllCoroutines then stops, so only the
		// deactivating coroutine remains.
		if (!_val) {
			NeedGenerateMask();
			StopAllCoroutines();
		}

		if (needMask == 0 && _val)return;

		m_isMaskGenerated = _val;

		StartCoroutine(SetOnOffset(_val));

	}

	private IEnumerator SetOnOffset(bool _val){
		// Resumes on a later frame, so the children change state after this call has returned.
		yield return new WaitForSeconds(0.001f);
		
		SetParameters();
		
		int countChild = this.gameObject.transform.childCount;
		for (int i=0; i<countChild; i++){
			this.gameObject.transform.GetChild(i).gameObject.SetActive(_val);
		}
	}

	private void SetParameters(){
		m_maskBack.transform.position =  new Vector3(0,-0.25f,0);
		m_maskBack.GetComponent<MeshQuad>().SetHeight(8.6f);
		m_maskBack.GetComponent<MeshQuad>().SetWidth(19.2f);
		m_maskBack.GetComponent<MeshRenderer>().sortingLayerName = "Weapons1Back";
		m_maskBack.GetComponent<MeshRenderer>().sortingOrder = 56;
		
		m_maskDecal.transform.position =  new Vector3(0,-0.25f,0);
		m_maskDecal.GetComponent<MeshQuad>().SetHeight(8.6f);
		m_maskDecal.GetComponent<MeshQuad>().SetWidth(19.2f);
		m_maskDecal.GetComponent<MeshRenderer>().sortingLayerName = "Weapons1Back";
		// The decal quad gets order 57, one above the back quad in the same sorting layer, so it
		// draws over it.
		m_maskDecal.GetComponent<MeshRenderer>().sortingOrder = 57;
	}
	
	public void SetMaskDecalLayer(bool _forFatality)
	{
	}
}
