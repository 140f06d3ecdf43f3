/*
 * Passes door-open and door-closed animation events to the parent's WeaponHider component.
 */
using UnityEngine;

public class HiderAnim : MonoBehaviour
{

    public void DoorsOpened()
    {
        transform.parent.gameObject.GetComponent<WeaponHider>().DoorsOpened();
    }
    public void DoorsClosed()
    {
        transform.parent.gameObject.GetComponent<WeaponHider>().DoorsClosed();
    }
}
