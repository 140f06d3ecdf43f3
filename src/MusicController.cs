using UnityEngine;

/// <summary>
/// One music source that switches between the menu track (building and menus) and the round
/// track. It sits on a child of SoundManager, so the music carries on across scene loads.
/// </summary>
public class MusicController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; until then, or with no MusicController in the scene, the calls play nothing.
	/// </summary>
	private static MusicController _instance;
	[SerializeField] AudioClip _menuMusic;
	[SerializeField] AudioClip _gameMusic;

	private AudioSource _audioSource;

	void Awake()
	{
		_instance = this;
		_audioSource = GetComponent<AudioSource>();
	}

	public static void PlayMenuMusic()
	{
		if (_instance != null)
		{
			_instance.Play(_instance._menuMusic);
		}
	}

	public static void PlayGameMusic()
	{
		if (_instance != null)
		{
			_instance.Play(_instance._gameMusic);
		}
	}

	private void Play(AudioClip clip)
	{
		// Asking for the track that is already on leaves it playing instead of starting it over.
		if (_audioSource.clip == clip && _audioSource.isPlaying)
		{
			return;
		}
		_audioSource.clip = clip;
		_audioSource.loop = true;
		_audioSource.Play();
	}
}
