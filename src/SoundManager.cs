/*
 * Keeps one persistent audio manager that stores master, music and effects volumes in decibels,
 * saves them in PlayerPrefs and pushes them to exposed AudioMixer parameters. Start registers the
 * instance and loads the saved levels. The static setters then turn linear slider values into
 * decibels, clamp them, save them and update the mixer. Weapon and physics sounds are looked up by
 * WeaponSoundType through a WeaponSound child and played as one-shots on the ragdoll's
 * AudioSource. Update advances shared static timers that throttle repeated lightning, piranha and
 * splash sounds, and a second looped source plays the ragdoll fire idle.
 */
using UnityEngine;

/// <summary>
/// !Отдаёт звук как по мне
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start. Static methods that touch the mixer, snapshots or clips return early while it
    /// is null, but the volume setters still update the static levels and PlayerPrefs, so the next
    /// LoadSoundSettings applies them.
    /// </summary>
    private static SoundManager _instance;
    /// <summary>
    /// The mixer must expose MasterExposedVolume, MusicExposedVolume, SoundExposedVolume,
    /// PitchSound and PitchMusic. If no mixer is assigned, volumes are still stored and saved but
    /// nothing is heard to change.
    /// </summary>
    [SerializeField] UnityEngine.Audio.AudioMixer _masterMixer;
    [SerializeField] UnityEngine.Audio.AudioMixerSnapshot _defaultSnapsot;
    [SerializeField] UnityEngine.Audio.AudioMixerSnapshot _underwaterSnapsot;


    private AudioSource m_audio;

    /// <summary>
    /// Gates only some of the error logs; the missing-clip messages below log regardless of it.
    /// </summary>
    private static bool NEED_DEBUG_LOG = false;
    private AudioSource _audioSourceGui;
    private static AudioSource _mainRagdollAudioSource;

    /// <summary>
    /// Each timer starts at 1 second, above its delay, so the first request plays at once;
    /// afterwards the timer counts seconds since the last play.
    /// </summary>
    private static float _lastLightning = 1;
    private static float LIGHTNING_DELAY = 0.2f;

    private static float _lastPiranhas = 1;
    private static float PIRANHAS_DELAY = 0.1f;

    private static float _lastWaterSplash = 1;
    private static float WATERSPLASH_DELAY = 0.5f;

    private static WeaponSound _weaponSoundComponent;
    /// <summary>
    /// Derived from _sfxVolume by checkMuteSFX. While true, the effect helpers and PlaySoundWeapon
    /// return before looking up any clip.
    /// </summary>
    private static bool _muteSFX = false;

    private const string SAVE_NAME_MAIN_VOLUME = "main_volume";
    private const string SAVE_NAME_MUSIC = "music_volume";
    private const string SAVE_NAME_SFX = "sfx_volume";

    /// <summary>
    /// Decibel levels used when PlayerPrefs holds no saved value under the matching key.
    /// </summary>
    private const float DEFAULT_MAIN_VOLUME = -5f;
    private const float DEFAULT_MUSIC_VOLUME = -25f;
    private const float DEFAULT_SOUND_VOLUME = -10f;

    /// <summary>
    /// Clamp bounds in dB. Music tops out at -5 dB, while effects may be boosted up to +5 dB.
    /// </summary>
    public const float MIN_MAIN_VOLUME = -80f;
    public const float MIN_MUSIC_VOLUME = -80f;
    public const float MIN_SOUND_VOLUME = -80f;

    public const float MAX_MAIN_VOLUME = 0f;
    public const float MAX_MUSIC_VOLUME = -5f;
    public const float MAX_SOUND_VOLUME = 5f;


    /// <summary>
    /// Current levels in dB. They are static, so they outlive scene loads together with the
    /// DontDestroyOnLoad object.
    /// </summary>
    private static float _mainVolume = DEFAULT_MAIN_VOLUME;
    private static float _musicVolume = DEFAULT_MUSIC_VOLUME;
    private static float _sfxVolume = DEFAULT_SOUND_VOLUME;
    /// <summary>
    /// Last speed applied to the mixer pitch, used to skip repeated calls with the same value.
    /// </summary>
    private static float _currentGameSpeed = 1.0f;

    public static SoundManager instance { get { return _instance; } }

    /// <summary>
    /// Target source for the effect helpers. While it is null, PlaySoundWeapon falls back to the
    /// manager's own AudioSource.
    /// </summary>
    public static void SetRagdollAudioSource(AudioSource ragdollAudioSource)
    {
        _mainRagdollAudioSource = ragdollAudioSource;
    }

    private static AudioSource _mainRagdollAudioSourceIdle;
    /// <summary>
    /// Separate source used only by PlayRagdollIdleFire for its looped clip.
    /// </summary>
    public static void SetRagdollAudioSourceIdle(AudioSource ragdollAudioSource)
    {
        _mainRagdollAudioSourceIdle = ragdollAudioSource;
    }

    public static bool muteSFX
    {
        get { return _muteSFX; }
    }

    public static float mainVolume { get { return _mainVolume; } }
    public static float musicVolume { get { return _musicVolume; } }
    public static float sfxVolume { get { return _sfxVolume; } }

    void Start()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);

        m_audio = GetComponent<AudioSource>();

        // Searches this object and its children. Without a WeaponSound, every clip lookup by
        // WeaponSoundType is skipped.
        _weaponSoundComponent = GetComponentInChildren<WeaponSound>();
        if (_weaponSoundComponent == null) {
            Debug.Log("component WeaponSound not found! ");
        }

        // Runs after _instance and the sources are set, so the loaded levels reach the mixer and
        // the mute flag is correct from the first frame.
        LoadSoundSettings();
    }

    private void LoadSoundSettings()
    {
        _mainVolume = PlayerPrefs.GetFloat(SAVE_NAME_MAIN_VOLUME, DEFAULT_MAIN_VOLUME);
        _musicVolume = PlayerPrefs.GetFloat(SAVE_NAME_MUSIC, DEFAULT_MUSIC_VOLUME);
        _sfxVolume = PlayerPrefs.GetFloat(SAVE_NAME_SFX, DEFAULT_SOUND_VOLUME);

        // The mixer is updated before the mute flag, and the flag is always recomputed from the
        // loaded effects level.
        UpdateLoadedValue();
        checkMuteSFX();
    }

    private void UpdateLoadedValue()
    {
        if (_masterMixer != null)
        {
            _masterMixer.SetFloat("MasterExposedVolume", _mainVolume);
            _masterMixer.SetFloat("MusicExposedVolume", _musicVolume);
            _masterMixer.SetFloat("SoundExposedVolume", _sfxVolume);
        }
    }

    private void SaveSoundSettings()
    {
        PlayerPrefs.SetFloat(SAVE_NAME_MAIN_VOLUME, _mainVolume);
        PlayerPrefs.SetFloat(SAVE_NAME_MUSIC, _musicVolume);
        PlayerPrefs.SetFloat(SAVE_NAME_SFX, _sfxVolume);
    }

    public static void SetMainVolume(float targetValue)
    {
        // The slider value is converted to dB before the comparison and the clamp. For example,
        // 0.5 gives about -6.02 dB, and 0 gives -144 dB, which is clamped to -80.
        targetValue = LinearToDecibel(targetValue);
        if (_mainVolume == targetValue)
        {
            return;
        }
        _mainVolume = Mathf.Clamp(targetValue, MIN_MAIN_VOLUME, MAX_MAIN_VOLUME);
        PlayerPrefs.SetFloat(SAVE_NAME_MAIN_VOLUME, _mainVolume);

        if (_instance != null && _instance._masterMixer != null)
        {
            _instance._masterMixer.SetFloat("MasterExposedVolume", _mainVolume);
        }
    }

    public static void SetMusicVolume(float targetValue)
    {
        // For example, a slider value of 1 gives 0 dB, which clamps to the music ceiling of -5 dB.
        targetValue = LinearToDecibel(targetValue);
        if (_musicVolume == targetValue)
        {
            return;
        }
        _musicVolume = Mathf.Clamp(targetValue, MIN_MUSIC_VOLUME, MAX_MUSIC_VOLUME);
        PlayerPrefs.SetFloat(SAVE_NAME_MUSIC, _musicVolume);

        if (_instance != null && _instance._masterMixer != null)
        {
            _instance._masterMixer.SetFloat("MusicExposedVolume", _musicVolume);
        }
    }

    public static void SetSFXVolume(float targetValue)
    {
        // For example, a slider value of 0 gives -144 dB, which clamps to -80 dB, and checkMuteSFX
        // then sets the mute flag; a value of 1 gives 0 dB.
        targetValue = LinearToDecibel(targetValue);
        if (_sfxVolume == targetValue)
        {
            return;
        }
        _sfxVolume = Mathf.Clamp(targetValue, MIN_SOUND_VOLUME, MAX_SOUND_VOLUME);
        // Recomputed right after the clamp so the mute flag always matches the stored level.
        checkMuteSFX();

        PlayerPrefs.SetFloat(SAVE_NAME_SFX, _sfxVolume);

        if (_instance != null && _instance._masterMixer != null)
        {
            _instance._masterMixer.SetFloat("SoundExposedVolume", _sfxVolume);
        }
    }

    static private void checkMuteSFX()
    {
        // Effects are muted when their volume is at the -80 dB floor (the slider at zero).
        if (_sfxVolume <= MIN_SOUND_VOLUME)
        {
            _muteSFX = true;
        }
        else
        {
            _muteSFX = false;
        }
    }

    public static float LinearToDecibel(float linear)
    {
        float dB;

        // Zero is handled separately because Log10(0) is negative infinity. The -144 dB result
        // lies below every minimum, so the setters clamp it to -80.
        if (linear != 0)
            dB = 20.0f * Mathf.Log10(linear);
        else
            dB = -144.0f;

        return dB;
    }

    public static float DecibelToLinear(float dB)
    {
        // Inverse of LinearToDecibel. For example, -20 dB gives 0.1 and 0 dB gives 1.
        return Mathf.Pow(10.0f, dB / 20.0f);
    }

    void Update()
    {
        float delta = Time.deltaTime;

        // The throttle timers advance only here, with deltaTime, so they scale with Time.timeScale
        // and stop while no SoundManager is updating.
        _lastLightning += delta;
        _lastPiranhas += delta;
        _lastWaterSplash += delta;
    }

    private static bool _isUnderwaterEffect = false;
    public static void UnderwaterEffect(bool targetValue)
    {
        // A repeated request for the current state returns before any snapshot transition starts.
        if (_isUnderwaterEffect == targetValue)
        {
            return;
        }
        if (_instance == null ||_instance._defaultSnapsot == null || _instance._underwaterSnapsot == null)
        {
            if (NEED_DEBUG_LOG)
            {
                Debug.Log("SoundManager.UnderwaterEffect ERROR");
            }
            return;
        }
        // The state is stored only after the checks pass, so a call that failed can be retried
        // with the same value.
        _isUnderwaterEffect = targetValue;

        if (_isUnderwaterEffect)
        {
            // Blends to the snapshot over 0.05 seconds.
            _instance._underwaterSnapsot.TransitionTo(0.05f);
        }
        else
        {
            _instance._defaultSnapsot.TransitionTo(0.05f);
        }
    }

    public static void SetGameSpeed(float targetValue)
    {
        if (_currentGameSpeed == targetValue)
        {
            return;
        }
        if (_instance == null || _instance._masterMixer == null)
        {
            if (NEED_DEBUG_LOG)
            {
                Debug.Log("SoundManager.SetGameSpeed ERROR");
            }
            return;
        }
        // PitchSound always follows the speed, while PitchMusic uses a milder table: 1 gives 1,
        // 0.5 gives 0.9, 0.25 gives 0.8 and 2 gives 1.1.
        _currentGameSpeed = targetValue;
        _instance._masterMixer.SetFloat("PitchSound", _currentGameSpeed);
        if (_currentGameSpeed == 1)
            _instance._masterMixer.SetFloat("PitchMusic", _currentGameSpeed);
        if (_currentGameSpeed == 0.5f)
            _instance._masterMixer.SetFloat("PitchMusic", 0.9f);
        if (_currentGameSpeed == 0.25f)
            _instance._masterMixer.SetFloat("PitchMusic", 0.8f);
        if (_currentGameSpeed == 2f)
            _instance._masterMixer.SetFloat("PitchMusic", 1.1f);
        // Speeds below 0.24 set the music pitch equal to the speed. A speed not in the table, such
        // as 1.5, leaves PitchMusic at its previous value.
        if (_currentGameSpeed < 0.24f)
            _instance._masterMixer.SetFloat("PitchMusic", _currentGameSpeed);
    }

    public static void SetIdleSound(AudioSource audioSource, WeaponSoundType soundConst, float volume = 1, bool isRandomPitch = true, float defaultPitch = 1f)
    {
        if (_instance == null || _weaponSoundComponent == null || audioSource == null)
        {
            if (NEED_DEBUG_LOG)
            {
                Debug.Log("SoundManager.SetIdleSound ERROR");
            }
            return;
        }
        // Random.Range with int bounds excludes the upper bound, so the chosen index stays within
        // the array.
        AudioClip[] audioClips = _weaponSoundComponent.GetAudioClipByEnum(soundConst);
        if (audioClips == null)
        {
            Debug.Log("SoundManager.PlaySound ERROR audioSource is null");
            return;
        }
        int size = audioClips.Length;
        if (size == 0)
        {
            Debug.Log("SoundManager.PlaySound ERROR audioSource not link to const");
            return;
        }
        // Idle loops use a narrower pitch spread than one-shots (0.95–1.05), or the caller's
        // defaultPitch. This method does not consult muteSFX.
        if (isRandomPitch)
        {
            audioSource.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
        }
        else
        {
            audioSource.pitch = defaultPitch;
        }
        int idSound = UnityEngine.Random.Range(0, size);

        audioSource.clip = audioClips[idSound];
        // Replaces whatever clip the source held and loops it until the caller stops the source.
        audioSource.loop = true;
        audioSource.volume = volume;
        audioSource.Play();
    }

    public static void PlaySoundWeapon(AudioSource audioSource, WeaponSoundType soundConst, float volume = 1, bool isRandomPitch = true)
    {
        if (_muteSFX)
        {
            return;
        }
        if (_instance == null || _weaponSoundComponent == null)
        {
            if (NEED_DEBUG_LOG)
            {
                Debug.Log("SoundManager.PlaySound ERROR _instance == null");
            }
            return;
        }

        if (audioSource == null)
        {
            // A null source falls back to the AudioSource on the manager's own object.
            audioSource = _instance.m_audio;
        }

        if (audioSource == null)
        {
            if (NEED_DEBUG_LOG)
            {
                Debug.Log("SoundManager.PlaySound ERROR audioSource is null");
            }
            return;
        }

        AudioClip[] audioClips = _weaponSoundComponent.GetAudioClipByEnum(soundConst);
        if (audioClips == null)
        {
            Debug.Log("SoundManager.PlaySound ERROR audioClips is null " + soundConst);
            return;
        }

        int size = audioClips.Length;
        if (size == 0)
        {
            Debug.Log("SoundManager.PlaySound ERROR audioSource not link to const");
            return;
        }

        // Pitch is set on the source itself, and PlayOneShot lets several clips overlap on that
        // one source.
        if (isRandomPitch)
        {
            audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        }
        else
        {
            audioSource.pitch = 1f;
        }

        if (size == 1)
        {
            audioSource.PlayOneShot(audioClips[0], volume);
        }
        else
        {
            int idSound = UnityEngine.Random.Range(0, size);
            audioSource.PlayOneShot(audioClips[idSound], volume);
        }
    }

    public static void PlayBarrelExplosion(float volume = 1f)
    {
        // Effect helpers without their own mute check rely on the one inside PlaySoundWeapon.
        PlaySoundWeapon(_mainRagdollAudioSource, WeaponSoundType.BARREL_ROCKET_EXPLODE, volume, true);
    }

    public static void PlayMineExplosion(float volume = 1f)
    {
        if (_muteSFX)
        {
            return;
        }
        // Mute is checked here because playback goes straight to WeaponSound rather than through
        // PlaySoundWeapon.
        WeaponSound.PlayMineExplosion(_mainRagdollAudioSource, volume);
    }

    public static void PlayPiranhas(float volume = 1f)
    {
        if (_muteSFX)
        {
            return;
        }
        // With a 0.1 second delay, a second request 0.05 seconds after a play is dropped, and the
        // timer is reset only when a sound plays.
        if (_lastPiranhas > PIRANHAS_DELAY)
        {

            WeaponSound.PlayPiranhaAttack(_mainRagdollAudioSource, volume);
            _lastPiranhas = 0;
        }
    }

    public static void PlaySpring(float volume = 1f)
    {
        if (_muteSFX)
        {
            return;
        }
        WeaponSound.PlaySpring(_mainRagdollAudioSource, volume);
    }

    public static void PlayLightningStrike(float volume = 1f)
    {
        if (_muteSFX)
        {
            return;
        }
        if (_lastLightning > LIGHTNING_DELAY)
        {
            PlaySoundWeapon(_mainRagdollAudioSource, WeaponSoundType.TESLA_HIT, volume, true);
            _lastLightning = 0;
        }
    }

    public static void PlayWaterSplash(float volume = 1f)
    {
        if (_muteSFX)
        {
            return;
        }
        if (_lastWaterSplash > WATERSPLASH_DELAY)
        {
            PlaySoundWeapon(_mainRagdollAudioSource, WeaponSoundType.WATER_SPLASH, volume, true);
            _lastWaterSplash = 0;
        }
    }

    public static void PlayTeleportCubeExplosion(float volume = 1f)
    {
        PlaySoundWeapon(_mainRagdollAudioSource, WeaponSoundType.CUBE_TELEPORT_EXPL, volume, true);
    }

    public static void PlaySpringExplosion(float volume = 1f)
    {
        PlaySoundWeapon(_mainRagdollAudioSource, WeaponSoundType.SPRING_EXPLODE, volume, true);
    }

    public static void PlayRocketExplosion(float volume = 1f)
    {
        if (_muteSFX)
        {
            return;
        }
        WeaponSound.PlayRocketExplode(_mainRagdollAudioSource, volume);
    }

    public static void PlayGrenadeExplosion(float volume = 1f)
    {
        if (_muteSFX)
        {
            return;
        }
        WeaponSound.PlayGrenadeExplosion(_mainRagdollAudioSource, volume);
    }

    public static void PlayTornLimb(float volume = 1f)
    {
        PlaySoundWeapon(_mainRagdollAudioSource, WeaponSoundType.TORN_LIMB, volume, true);
    }



    /// <summary>
    /// Clip looped on the idle ragdoll source while fire is active.
    /// </summary>
    [SerializeField] private AudioClip _ragdollFireIdle;
    /// <summary>
    /// countParts is not read. Value true starts the loop unless it is already playing; false stops
    /// it.
    /// </summary>
    public static void PlayRagdollIdleFire(bool value, int countParts)
    {
        if (_instance == null || _mainRagdollAudioSourceIdle == null)
        {
            Debug.Log("SoundManager.PlaySound ERROR _instance " + _instance + " _mainRagdollAudioSourceIdle " + _mainRagdollAudioSourceIdle);
            return;
        }

        // The isPlaying check keeps repeated true calls from restarting the loop. A true call
        // while something else is playing keeps that clip.
        if (value && !_mainRagdollAudioSourceIdle.isPlaying)
        {
            _mainRagdollAudioSourceIdle.clip = _instance._ragdollFireIdle;
            _mainRagdollAudioSourceIdle.loop = true;
            _mainRagdollAudioSourceIdle.Play();
        }
        else if (!value)
        {
            _mainRagdollAudioSourceIdle.Stop();
        }

        // Clamp of the constant 0.5 to the range 0.1–1 gives 0.5. It runs on every call, including
        // after Stop.
        _mainRagdollAudioSourceIdle.volume = Mathf.Clamp(0.5f, 0.1f, 1);
    }
}
