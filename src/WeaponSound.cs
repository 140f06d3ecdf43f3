using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the weapon clips: the WeaponSoundSelector list that SoundManager plays by type, and the
/// clips of the static Play methods, which play one of their variants on the source they are
/// given. Sits on a child of SoundManager, which finds it with GetComponentInChildren.
/// </summary>
public class WeaponSound : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; until then, or with no WeaponSound in the scene, the static calls play nothing.
	/// </summary>
	private static WeaponSound _instance;

	[SerializeField] List<WeaponSoundSelector> _sounds = new List<WeaponSoundSelector>();

	[SerializeField] AudioClip[] _hideWeapon;
	[SerializeField] AudioClip[] _minigun;
	[SerializeField] AudioClip[] _ragdollHit;
	[SerializeField] AudioClip[] _ragdollHitFrozen;
	[SerializeField] AudioClip[] _acidHit;
	[SerializeField] AudioClip[] _rocketLaunch;
	[SerializeField] AudioClip[] _shurikenGunShoot;
	[SerializeField] AudioClip[] _shotgun;
	[SerializeField] AudioClip[] _mineExplosion;
	[SerializeField] AudioClip[] _piranhaAttack;
	[SerializeField] AudioClip[] _spring;
	[SerializeField] AudioClip[] _rocketExplode;
	[SerializeField] AudioClip[] _grenadeExplosion;
	[SerializeField] AudioClip[] _shurikenHit;
	[SerializeField] AudioClip[] _shurikenHitWall;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// The clips of the first selector of that type, or null when none is listed.
	/// </summary>
	public AudioClip[] GetAudioClipByEnum(WeaponSoundType type)
	{
		for (int i = 0; i < _sounds.Count; i++)
		{
			if (_sounds[i].type == type)
			{
				return _sounds[i].audioClips;
			}
		}
		return null;
	}

	/// <summary>
	/// A one-shot of a variant picked at random. A null source (a ragdoll source not set yet) or
	/// an empty list plays nothing.
	/// </summary>
	private static void Play(AudioSource source, System.Func<WeaponSound, AudioClip[]> clipsOf, float volume)
	{
		AudioClip[] clips = _instance != null ? clipsOf(_instance) : null;
		if (source == null || clips == null || clips.Length == 0)
		{
			return;
		}
		source.PlayOneShot(clips[Random.Range(0, clips.Length)], volume);
	}

	public static void PlayHideWeapon(AudioSource source, float volume)
	{
		Play(source, w => w._hideWeapon, volume);
	}

	public static void PlayMinigun(AudioSource source, float volume)
	{
		Play(source, w => w._minigun, volume);
	}

	/// <summary>
	/// A frozen part hitting a wall sounds like ice rather than flesh.
	/// </summary>
	public static void PlayRagdollHit(AudioSource source, bool isFrozen, float volume)
	{
		Play(source, w => isFrozen ? w._ragdollHitFrozen : w._ragdollHit, volume);
	}

	public static void PlayAcidHit(AudioSource source, float volume)
	{
		Play(source, w => w._acidHit, volume);
	}

	public static void PlayRocketLaunch(AudioSource source, float volume)
	{
		Play(source, w => w._rocketLaunch, volume);
	}

	public static void PlayShurikenGunShoot(AudioSource source, float volume)
	{
		Play(source, w => w._shurikenGunShoot, volume);
	}

	public static void PlayShootgun(AudioSource source, float volume)
	{
		Play(source, w => w._shotgun, volume);
	}

	public static void PlayMineExplosion(AudioSource source, float volume)
	{
		Play(source, w => w._mineExplosion, volume);
	}

	public static void PlayPiranhaAttack(AudioSource source, float volume)
	{
		Play(source, w => w._piranhaAttack, volume);
	}

	public static void PlaySpring(AudioSource source, float volume)
	{
		Play(source, w => w._spring, volume);
	}

	public static void PlayRocketExplode(AudioSource source, float volume)
	{
		Play(source, w => w._rocketExplode, volume);
	}

	public static void PlayGrenadeExplosion(AudioSource source, float volume)
	{
		Play(source, w => w._grenadeExplosion, volume);
	}

	public static void PlayShurikenHit(AudioSource source, float volume)
	{
		Play(source, w => w._shurikenHit, volume);
	}

	public static void PlayShurikenHitWall(AudioSource source, float volume)
	{
		Play(source, w => w._shurikenHitWall, volume);
	}
}
