using UnityEngine;

public class BaseIngameRune : MonoBehaviour {

    protected BaseWeapon m_weapon;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public virtual void Apply(BaseWeapon weap)
    {
        // Subclasses call this first so m_weapon is set before use.
        m_weapon = weap;
    }

    public virtual void Remove()
    {
        m_weapon = null;
    }
}
