/*
 * Plays interface and cutscene clips through static methods backed by one scene instance. Start
 * records the instance and uses two sources: the AudioSource on the same object for UI clips, and
 * one on the child named cartoonSource for the numbered cartoon clips. Each static method checks
 * the instance, the source and the clip, and does nothing when any of them is missing. Sell and
 * weapon-unlock sounds are also throttled by static timers that Update advances.
 * RemoveCartoonAudioSource destroys the cartoon child, after which the cartoon methods see a null
 * source and stay silent.
 */
using UnityEngine;

public class UISounds : MonoBehaviour
{
    /// <summary>
    /// Set in Start. Until then, every static play method is a no-op.
    /// </summary>
    private static UISounds _instance;
    /// <summary>
    /// Clips assigned in the inspector. Leaving one empty turns its play method into a no-op.
    /// </summary>
    [Header("UI")]
    [SerializeField] AudioClip _sellWeapon;
    [SerializeField] AudioClip _guiButton;
    [SerializeField] AudioClip _guiCategory;
    [SerializeField] AudioClip _placeWeapon;
    [SerializeField] AudioClip _pickWeapon;
    [SerializeField] AudioClip _noPlaceWeapon;
    [SerializeField] AudioClip _achiveComplete;
    [SerializeField] AudioClip _newRecord;
    [SerializeField] AudioClip _newWeaponOpen;
    [SerializeField] AudioClip _showMenu;
    [SerializeField] AudioClip _hideMenu;
    [SerializeField] AudioClip _openRagdollDoor;
    [SerializeField] AudioClip _closeRagdollDoor;
    [SerializeField] AudioClip _swapRotationWeapon;
    [SerializeField] AudioClip _cleanScreen;
    [SerializeField] AudioClip _noMoney;


    private AudioSource _audioSource;
    /// <summary>
    /// Separate source for the cartoon clips, so those clips can be removed with their child object
    /// without affecting UI sounds.
    /// </summary>
    private AudioSource _audioSourceCartoon;

    public static UISounds instance { get { return _instance; } }

    [Header("cartoon")]
    [SerializeField] AudioClip _cartoon_1_bulck;
    [SerializeField] AudioClip _cartoon_2_computerIdle;
    [SerializeField] AudioClip _cartoon_3_conveyor;
    [SerializeField] AudioClip _cartoon_4_stupidWhoop;
    [SerializeField] AudioClip _cartoon_5_redButton;
    [SerializeField] AudioClip _cartoon_6_moveRagdoll;
    [SerializeField] AudioClip _cartoon_7_mistery;


    void Start()
    {
        _instance = this;
        _audioSource = GetComponent<AudioSource>();

        // Expects a child named cartoonSource. If Find returns null, the .gameObject access fails
        // and Start stops before finishing.
        _audioSourceCartoon = transform.Find("cartoonSource").gameObject.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Starts at 0, so selling is silent until Update has run for more than 0.3 seconds.
    /// </summary>
    private static float _lastSell = 0;
    private static float MAX_SELL_DELAY = 0.3f;
    void Update()
    {
        // The only place the two throttle timers advance. They count seconds since the last
        // accepted request.
        float delta = Time.deltaTime;
        _lastSell += delta;
        _lastWeaponOpen += delta;
    }

    public static void PlaySellWeapon()
    {
        // Calls within 0.3 seconds of the last accepted one are dropped. For example, two sells
        // 0.1 seconds apart play once.
        if (_lastSell > MAX_SELL_DELAY)
        {
            if(_instance != null && _instance._audioSource != null && _instance._sellWeapon != null)
            {
                _instance._audioSource.PlayOneShot(_instance._sellWeapon);
            }
            // The timer is reset even when nothing could play, so the throttle window still
            // applies.
            _lastSell = 0;
        }
    }

    public static void PlayGuiButton()
    {
        
        if (_instance != null && _instance._audioSource != null && _instance._guiButton != null)
        {
            _instance._audioSource.PlayOneShot(_instance._guiButton);
        }
    }

    public static void PlayGuiCategory()
    {
        if (_instance != null && _instance._audioSource != null && _instance._guiCategory != null)
        {
            _instance._audioSource.PlayOneShot(_instance._guiCategory);
        }
    }

    public static void PlayPlaceWeapon()
    {
        if (_instance != null && _instance._audioSource != null && _instance._placeWeapon != null)
        {
            _instance._audioSource.PlayOneShot(_instance._placeWeapon);
        }
    }
    public static void PlayPickWeapon()
    {
        if (_instance != null && _instance._audioSource != null && _instance._pickWeapon != null)
        {
            _instance._audioSource.PlayOneShot(_instance._pickWeapon);
        }
    }

    public static void NoPlaceWeapon()
    {
        if (_instance != null && _instance._audioSource != null && _instance._noPlaceWeapon != null)
        {
            _instance._audioSource.PlayOneShot(_instance._noPlaceWeapon);
        }
    }

    public static void AchiveComplete()
    {
        if (_instance != null && _instance._audioSource != null && _instance._achiveComplete != null)
        {
            _instance._audioSource.PlayOneShot(_instance._achiveComplete);
        }
    }

    /// <summary>
    /// Unlike the static methods, this has no null checks and must be called on a started instance.
    /// </summary>
    public void NewRecord()
    {
        _audioSource.PlayOneShot(_newRecord);
    }

    /// <summary>
    /// Starts at 0 like _lastSell, so an unlock sound in the first 0.3 seconds is dropped.
    /// </summary>
    private static float _lastWeaponOpen = 0;
    private static float WEAPON_OPEN_DELAY = 0.3f;
    public static void NewWeaponOpen()
    {
        if (_lastWeaponOpen > WEAPON_OPEN_DELAY)
        {
            if (_instance != null && _instance._audioSource != null && _instance._newWeaponOpen != null)
            {
                _instance._audioSource.PlayOneShot(_instance._newWeaponOpen);
            }
            _lastWeaponOpen = 0;
        }
    }

    public static void ShowMenu()
    {
        if (_instance != null && _instance._audioSource != null && _instance._showMenu != null)
        {
            _instance._audioSource.PlayOneShot(_instance._showMenu);
        }
    }

    public static void HideMenu()
    {
        if (_instance != null && _instance._audioSource != null && _instance._hideMenu != null)
        {
            _instance._audioSource.PlayOneShot(_instance._hideMenu);
        }
    }

    public static void OpenRagdollDoor()
    {
        if (_instance != null && _instance._audioSource != null && _instance._openRagdollDoor != null)
        {
            _instance._audioSource.PlayOneShot(_instance._openRagdollDoor);
        }
    }

    public static void CloseRagdollDoor()
    {
        if (_instance != null && _instance._audioSource != null && _instance._closeRagdollDoor != null)
        {
            _instance._audioSource.PlayOneShot(_instance._closeRagdollDoor);
        }
    }

    public static void SwapRotationWeapon()
    {
        if (_instance != null && _instance._audioSource != null && _instance._swapRotationWeapon != null)
        {
            _instance._audioSource.PlayOneShot(_instance._swapRotationWeapon);
        }
    }

    public static void CleanScreen()
    {
        if (_instance != null && _instance._audioSource != null && _instance._cleanScreen != null)
        {
            _instance._audioSource.PlayOneShot(_instance._cleanScreen);
        }
    }

    /// <summary>
    /// Cartoon clips go to the cartoon source and play as overlapping one-shots.
    /// </summary>
    public static void Cartoon_1()
    {
        if (_instance != null && _instance._audioSourceCartoon != null && _instance._cartoon_1_bulck != null)
        {
            _instance._audioSourceCartoon.PlayOneShot(_instance._cartoon_1_bulck);
        }
    }

    public static void Cartoon_2()
    {
        if (_instance != null && _instance._audioSourceCartoon != null && _instance._cartoon_2_computerIdle != null)
        {
            _instance._audioSourceCartoon.PlayOneShot(_instance._cartoon_2_computerIdle);
        }
    }

    public static void Cartoon_3()
    {
        if (_instance != null && _instance._audioSourceCartoon != null && _instance._cartoon_3_conveyor != null)
        {
            _instance._audioSourceCartoon.PlayOneShot(_instance._cartoon_3_conveyor);
        }
    }

    public static void Cartoon_4()
    {
        if (_instance != null && _instance._audioSourceCartoon != null && _instance._cartoon_4_stupidWhoop != null)
        {
            _instance._audioSourceCartoon.PlayOneShot(_instance._cartoon_4_stupidWhoop);
        }
    }

    public static void Cartoon_5()
    {
        if (_instance != null && _instance._audioSourceCartoon != null && _instance._cartoon_5_redButton != null)
        {
            _instance._audioSourceCartoon.PlayOneShot(_instance._cartoon_5_redButton);
        }
    }

    public static void Cartoon_6()
    {
        if (_instance != null && _instance._audioSourceCartoon != null && _instance._cartoon_6_moveRagdoll != null)
        {
            _instance._audioSourceCartoon.PlayOneShot(_instance._cartoon_6_moveRagdoll);
        }
    }

    public static void Cartoon_7()
    {
        if (_instance != null && _instance._audioSourceCartoon != null && _instance._cartoon_7_mistery != null)
        {
            _instance._audioSourceCartoon.PlayOneShot(_instance._cartoon_7_mistery);
        }
    }


    public static void RemoveCartoonAudioSource(){
        if(_instance != null){
            // Destroy takes effect at the end of the frame. Afterwards, the destroyed source
            // compares equal to null, so the cartoon methods skip.
            Destroy(_instance.transform.Find("cartoonSource").gameObject);
        }
    }

    public static void NoMoney()
    {
        if (_instance != null && _instance._audioSource != null && _instance._noMoney != null)
        {
            _instance._audioSource.PlayOneShot(_instance._noMoney);
        }
    }
}
