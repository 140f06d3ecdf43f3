using UnityEngine;

public class BlackholealityAnimEvent : MonoBehaviour
{
    private Blackholeality m_blackholeality;

	// Use this for initialization
	void Start ()
    {
        // Must sit on a direct child of the Blackholeality object; the animation events forward
        // through it.
        m_blackholeality = transform.parent.gameObject.GetComponent<Blackholeality>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void StartTear()
    {
        m_blackholeality.StartTear();
    }

    public void EndTear()
    {
        m_blackholeality.EndTear();
    }
}
