/*
 * Serializable pairing of a WeaponSoundType with an inspector-edited array of clips.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSoundSelector
{
    public WeaponSoundType type;
    public AudioClip[] audioClips;
}
