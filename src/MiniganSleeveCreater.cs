/*
 * Relays Create to the MiniganFake on this object's grandparent, which spawns a shell casing;
 * Start needs that two-level hierarchy.
 */
using UnityEngine;

public class MiniganSleeveCreater : MonoBehaviour
{
    private MiniganFake minigan;

    // Use this for initialization
    void Start()
    {
        minigan = gameObject.transform.parent.parent.gameObject.GetComponent<MiniganFake>();
    }

    public void Create()
    {
        minigan.CreateSleeve();
    }
}
