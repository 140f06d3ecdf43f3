using UnityEngine;

/// <summary>
/// Plays the fatality cues, one clip per FatalitySoundType. A null source plays on the AudioSource
/// of its own object, a child of SoundManager, so the cue outlives the fatality that asked for it.
/// </summary>
public class FatalitySound : MonoBehaviour
{
	private static FatalitySound _instance;
	/// <summary>
	/// Indexed by FatalitySoundType, in the enum's order.
	/// </summary>
	[SerializeField] AudioClip[] _clips;

	private AudioSource _audioSource;
	/// <summary>
	/// The source of the running idle loop; BuildingMode stops it along with the own source.
	/// </summary>
	private static AudioSource _idleSource;

	void Awake()
	{
		_instance = this;
		_audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Skipped while effects are muted, as SoundManager.PlaySoundWeapon is. The random pitch spreads
	/// ±10% like that method; otherwise the pitch is put back to 1.
	/// </summary>
	public static void PlayFatalitySound(FatalitySoundType type, AudioSource source, float volume, bool isRandomPitch = false)
	{
		if (_instance == null || SoundManager.muteSFX)
		{
			return;
		}
		if (source == null)
		{
			source = _instance._audioSource;
		}
		source.pitch = isRandomPitch ? Random.Range(0.9f, 1.1f) : 1f;
		source.PlayOneShot(_instance._clips[(int)type], volume);
	}

	/// <summary>
	/// Loops the clip on the source, like SoundManager.SetIdleSound (±5% random pitch).
	/// </summary>
	public static void SetIdleSound(AudioSource source, FatalitySoundType type, float volume, bool isRandomPitch)
	{
		if (_instance == null)
		{
			return;
		}
		source.pitch = isRandomPitch ? Random.Range(0.95f, 1.05f) : 1f;
		source.clip = _instance._clips[(int)type];
		source.loop = true;
		source.volume = volume;
		source.Play();
		_idleSource = source;
	}

	/// <summary>
	/// Called when the round is stopped: the fatality's cues and idle loop end at once.
	/// </summary>
	public static void BuildingMode()
	{
		if (_instance == null)
		{
			return;
		}
		_instance._audioSource.Stop();
		if (_idleSource != null)
		{
			_idleSource.Stop();
		}
		_idleSource = null;
	}
}
