using UnityEngine;

public class EventSystemScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Keeps only this component's object across scene loads.
        DontDestroyOnLoad(this);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
