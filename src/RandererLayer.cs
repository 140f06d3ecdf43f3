/*
 * Applies the serialized sorting layer and order to this object's TrailRenderer once in Start.
 */
using UnityEngine;

public class RandererLayer : MonoBehaviour {

    [SerializeField]
    private int m_orderInLayer = 0;
    [SerializeField]
    private string m_layer = "Weapons1Back";

	void Start () {
        GetComponent<TrailRenderer>().sortingLayerName = m_layer;
        GetComponent<TrailRenderer>().sortingOrder = m_orderInLayer;
	}

	void Update () {
		
	}
}
