using UnityEngine;

public class SetAlphaAsParentAlpha : MonoBehaviour {

    private SpriteRenderer spr;
    private SpriteRenderer prntSpr;

	// Use this for initialization
	void Start () {
        spr = GetComponent<SpriteRenderer>();
        // Requires a parent with a SpriteRenderer; only alpha is copied each frame, colour stays.
        prntSpr = transform.parent.GetComponent<SpriteRenderer>();
                
    }
	
	// Update is called once per frame
	void Update () {
        spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, prntSpr.color.a);
	}
}
