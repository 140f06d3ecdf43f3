using System.Collections.Generic;
using UnityEngine;

public class MaxAmmoRune : BaseIngameRune {
	
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

    public override void Apply(BaseWeapon weap)
    {
        base.Apply(weap);

        // Apply triples max ammo; Remove must run before base.Remove, which clears m_weapon.
        m_weapon.SetMaxAmmoMultipler(3);
        m_weapon.SetProgressorColorMoreAmmo();
    }

    public override void Remove()
    {
        m_weapon.SetProgressorColorGreen();
        m_weapon.SetMaxAmmoMultipler(1);

        base.Remove();
    }
}
