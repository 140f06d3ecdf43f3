/*
 * Switches this camera's culling mask between two fixed layer sets. Fatality mode renders the
 * ragdoll, background, fatality, decal and FX layers. Normal mode drops fatality and adds weapon,
 * Water, Default, bullet and collision-related layers.
 */
using UnityEngine;

public class ClearCamera : MonoBehaviour
{
    private Camera m_camera;

    // Use this for initialization
    void Awake()
    {
        m_camera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FatalityMode()
    {
        int layerMask = LayerMask.GetMask(
            "ragdoll",
            "ragdoll_arms",
            "ragdoll_legs",
            "background",
            "fatality",
            "decals",
            "FX");

        // The mask replaces the previous one entirely, so layers not in the list stop rendering.
        m_camera.cullingMask = layerMask;
    }

    public void NormalMode()
    {
        int layerMask = LayerMask.GetMask(
            "ragdoll",
            "ragdoll_arms",
            "ragdoll_legs",
            "background",
            "decals",
            "weapon",
            "Water",
            "Default",
            "FX",
            "bullet",
            "bullet_ignore_ragdoll",
            "ignore_collision");

        m_camera.cullingMask = layerMask;
    }
}
