/*
 * Keeps the game's persistent state in one static GameData instance: Save copies money, upgrade
 * levels, achievement flags and the damage record into it, writes it as a binary file under
 * Application.persistentDataPath, and, when cloud saving is switched on, also writes a JSON copy
 * to Steam Remote Storage. Load reads the local file through a binder that admits only the save's
 * own types, takes the cloud copy instead when its version counter is higher, and pushes the
 * chosen data back into the scene through ParseData. IN_LOAD_GAME marks the loading period, and
 * Update clears it a few frames after Load. Awake must run before any static method that uses the
 * GUI manager or the grid, because it is where they are found. Steam achievements are set by id
 * and recorded in the same save.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using UnityEngine.UI;
using System;
using System.Text;
using Steamworks;

public class GameSave : MonoBehaviour
{
    /// <summary>
    /// These ids index m_completedSteamAchievements and are the cases OpenSteamAchievement switches
    /// on; TOTAL_STEAM_ACHIEVEMENTS (37) is one past the last id and sizes that array in GameData.
    /// </summary>
    public const int A_BEGINNING = 0;
    public const int A_FIRST_ACHIEVEMENT = 1;
    public const int A_HALF = 2;
    public const int A_ALL_ACHIEVEMENTS = 3;
    public const int A_TUTORIAL_COMPLETED = 4;
    public const int A_BULETALITY = 5;
    public const int A_Plasmality = 6;
    public const int A_Bladeality = 7;
    public const int A_Sawality = 8;
    public const int A_Portality = 9;
    public const int A_Fireality = 10;
    public const int A_Rocketality = 11;
    public const int A_Blackholeality = 12;
    public const int A_Bombality = 13;
    public const int A_Lightningality = 14;
    public const int A_Gravitality = 15;
    public const int A_Maceality = 16;
    public const int A_Shurikenality = 17;
    public const int A_Piranhality = 18;
    public const int A_Shotgunality = 19;
    public const int A_Discality = 20;
    public const int A_Laserality = 21;
    public const int A_Fatality = 22;
    public const int A_Stakeality = 23;
    public const int A_Poisonality = 24;
    public const int A_Spikeality = 25;
    public const int A_Monstrality = 26;
    public const int A_Frozenality = 27;
    public const int A_Grenadality = 28;
    public const int A_Wallality = 29;
    public const int A_dummy = 30;
    public const int A_D20000 = 31;
    public const int A_D30000 = 32;
    public const int A_boss = 33;
    public const int A_Springality = 34;
    public const int A_Crossbowality = 35;
    public const int A_Minality = 36;
    public const int TOTAL_STEAM_ACHIEVEMENTS = 37;


    /// <summary>
    /// Shared by every static method; Awake and Load replace the instance, so a reference taken
    /// earlier through the gameData property can point to an older object.
    /// </summary>
    private static GameData m_gameData = new GameData();

    private static PlacementGrid m_grid;
    private static GUIManager m_guiManager;
    /// <summary>
    /// Appended to Application.persistentDataPath, which is why it starts with a slash; Save and
    /// Load both use this name for the file.
    /// </summary>
    private const string RELEASE_SAVE_NAME = "/gameSave0182.gd";
    private const string SaveName = "/gameSave0182.gd";
    private const string STEAM_CLOUD_FILE_NAME = "HAPPY_ROOM_ACHIEVEMENTS_SAVE_002";

    /// <summary>
    /// While false, Save skips the cloud write and Load skips the cloud read, so cloudSave stays
    /// null and only the local file is used.
    /// </summary>
    private static bool USE_CLOUD_SAVE = false;
    public static bool IN_LOAD_GAME = false;
    /// <summary>
    /// Frames counted by Update since Load finished; reset to 0 whenever Load applies data.
    /// </summary>
    private static int m_counter = 0;
    private static bool m_inExitLoadGame = false;
    /// <summary>
    /// Separate from m_gameData.m_completedAchievements until Save copies this reference into the
    /// data or ParseData takes the loaded array, after which both names refer to one array.
    /// </summary>
    private static bool[] m_completedAchievements = new bool[BaseAchievement.TOTAL_ACHIEVEMENTS];


    private void Awake()
    {
        // Keeps this component alive across scene loads; the static fields are reset on every
        // Awake, and GameObject.Find needs objects named Canvas and PlacementGrid, or GetComponent
        // is called on null and throws.
        DontDestroyOnLoad(this);
        m_gameData = new GameData();
        m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
        m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
    }

    /// <summary>
    /// Holds IN_LOAD_GAME set for the frames after Load: with m_counter reset to 0, the checks see
    /// 0 and then 1, and the third Update call (counter 2) clears both flags.
    /// </summary>
    private void Update()
    {
        if (m_inExitLoadGame)
        {
            if (m_counter >= 2)
            {
                m_inExitLoadGame = false;
                IN_LOAD_GAME = false;
            }
            m_counter++;
        }
    }

    public static void SetInLoadGame(bool val)
    {
        IN_LOAD_GAME = val;
    }

    /// <summary>
    /// The fields are copied before serializing so the file matches the current scene; m_version
    /// rises on each call, e.g. a fresh GameData at 550 is written as 551, which is what Load
    /// compares against the cloud copy.
    /// </summary>
    public static void Save(bool fromSandbox = false)
    {
        m_gameData.m_euros = PlayerMoney.GetEuros();
        m_gameData.m_dollars = PlayerMoney.GetDollars();
        m_gameData.m_completedAchievements = m_completedAchievements;
        m_gameData.m_damageRecord = m_guiManager.GetHealthGUI().GetRecordDamage();
        m_gameData.m_version++;

        // SetUpgrades reads exactly PlacementGrid.TOTAL_WEAPONS entries from this array.
        SetUpgrades(m_guiManager.GetUpgradesGUI().GetWeaponLevels());


        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create truncates an existing file, so each save fully replaces the previous
        // one.
        FileStream file = File.Open(Application.persistentDataPath + RELEASE_SAVE_NAME, FileMode.Create);
        bf.Serialize(file, m_gameData);
        file.Close();

        // Convert game data to its JSON representation. JsonUtility.
        string gameDataJson = JsonUtility.ToJson(m_gameData);

        // The buffer is sized with GetByteCount so multi-byte characters fit exactly and
        // data.Length equals the encoded length passed to FileWrite.
        byte[] data = new byte[Encoding.UTF8.GetByteCount(gameDataJson)];
        Encoding.UTF8.GetBytes(gameDataJson, 0, gameDataJson.Length, data, 0);

        if(USE_CLOUD_SAVE)
        {
            print(SteamRemoteStorage.IsCloudEnabledForApp());
            // FileWrite reports success as a bool; the result is only printed.
            bool success = SteamRemoteStorage.FileWrite(STEAM_CLOUD_FILE_NAME, data, data.Length);

            print("FileWrite(" + STEAM_CLOUD_FILE_NAME + ", Data, " + data.Length + ") - " + success);
        }
    }

    public static void Load()
    {

        print("SteamRemoteStorage.IsCloudEnabledForApp: " + SteamRemoteStorage.IsCloudEnabledForApp());

        // FileRead copies at most data.Length bytes (1024 * 1024 * 2 = 2,097,152), and its
        // returned size limits the decoded string to the bytes actually read.
        int MAX_SAVE_SIZE = 1024 * 1024;
        byte[] data = new byte[MAX_SAVE_SIZE * 2];

        GameData cloudSave = null;
        if (USE_CLOUD_SAVE)
        {
            // Load from steam cloud.
            int size = SteamRemoteStorage.FileRead(STEAM_CLOUD_FILE_NAME, data, data.Length);
            // Get back the string.
            string gameDataJson = Encoding.UTF8.GetString(data, 0, size);
            // Parse JSON string into objects JsonUtility.
            cloudSave = JsonUtility.FromJson<GameData>(gameDataJson);
        }

        // useCloudSave picks the cloud data over the local file; needSave records that some save
        // was applied, which decides the cartoon handling at the end.
        bool useCloudSave = false;
        bool needSave = false;
        if (File.Exists(Application.persistentDataPath + RELEASE_SAVE_NAME))
        {
            // Set before parsing so objects created by CreateGameWeapons during this call see it.
            IN_LOAD_GAME = true;
            BinaryFormatter bf = new BinaryFormatter();
            // The binder throws SerializationException for any type outside its list; the finally
            // block still closes the file and the exception leaves Load.
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + RELEASE_SAVE_NAME, FileMode.Open);

            try
            {
                m_gameData = bf.Deserialize(file) as GameData;
            }
            finally
            {
                // Closed even when the file cannot be read, so later saves can write it.
                file.Close();
            }

            if(cloudSave != null)
            {
                // Cloud wins only with a strictly higher counter: local 560 and cloud 561 picks
                // the cloud, equal counters keep the local data.
                useCloudSave = cloudSave.m_version > m_gameData.m_version;
            }

            if (!useCloudSave)
            {
                ParseData();
            }

            m_inExitLoadGame = true;
            m_counter = 0;
            needSave = true;
        }

        // useCloudSave is only set inside the file branch, so this runs only when a local file
        // exists and the cloud counter is higher; Save then rewrites the local file from the cloud
        // data.
        if (cloudSave != null && useCloudSave)
        {
            IN_LOAD_GAME = true;
            m_gameData = cloudSave;
            ParseData();

            Save(false);

            m_inExitLoadGame = true;
            m_counter = 0;
            needSave = true;
        }

        // The cartoon is created on each Load, and m_cartoonShown is set before the Save below so
        // a first-run save already records it; with no save applied, a new file is written and the
        // first achievement group shown, otherwise the cartoon is made skippable.
        GameObject cartoon = GameObject.Find("Canvas").GetComponent<MainMenuGUI>().CreateCartoon();
        m_gameData.m_cartoonShown = true;
        if (!needSave)
        {
            Save(false);
            m_guiManager.GetBaseGUI().SetVisibleAchievements(1);
        }
        else
        {
            cartoon.GetComponent<Cartoon>().CanBeSkipedNow();
        }
    }

    /// <summary>
    /// Rebuilds the main layout from saved entries; z is forced to 0 and the stored rotation
    /// converts implicitly to a Quaternion.
    /// </summary>
    public static void CreateGameWeapons()
    {
        for (int i = 0; i < m_gameData.m_objects.Count; ++i)
        {
            ObjectType obj = m_gameData.m_objects[i];
            Vector3 pos = new Vector3(obj.pos.x, obj.pos.y, 0);
            Quaternion rot = obj.rotation;

            m_grid.CreateObject(obj.type, rot, pos, false, false, obj.placementType, obj.scale, obj.rotationSpeed);
        }
    }

    /// <summary>
    /// Same rebuild for the sandbox list; ParseData calls CreateGameWeapons but not this.
    /// </summary>
    public static void CreateSandboxWeapons()
    {
        for (int i = 0; i < m_gameData.m_objectsSandbox.Count; ++i)
        {
            ObjectType obj = m_gameData.m_objectsSandbox[i];
            Vector3 pos = new Vector3(obj.pos.x, obj.pos.y, 0);
            Quaternion rot = obj.rotation;

            m_grid.CreateObject(obj.type, rot, pos, false, false, obj.placementType, obj.scale, obj.rotationSpeed);
        }
    }

    /// <summary>
    /// Applies m_gameData to the scene; achievement groups follow tutorial progress: group 1
    /// always, 2 from progress 3, 4 from progress 7, so progress 5 shows groups 1 and 2.
    /// </summary>
    public static void ParseData()
    {
        Quaternion rot = new Quaternion();
        rot.eulerAngles = new Vector3(0, 0, 90);
        CreateGameWeapons();
        m_guiManager.GetUpgradesGUI().SetWeaponLevels(m_gameData.m_upgrades);
        PlayerMoney.LoadMoney(m_gameData.m_dollars, m_gameData.m_euros);
        // From here CompleteAchievement writes into the loaded array, so the next Save persists
        // those changes.
        m_completedAchievements = m_gameData.m_completedAchievements;
        m_guiManager.GetHealthGUI().SetRecordDamage(m_gameData.m_damageRecord, false);

        m_guiManager.GetBaseGUI().SetVisibleAchievements(1);
        if(m_gameData.m_tutorialProgress >= 3)
        {
            m_guiManager.GetBaseGUI().SetVisibleAchievements(2);
        }
        if(m_gameData.m_tutorialProgress >= 7)
        {
            m_guiManager.GetBaseGUI().SetVisibleAchievements(4);
        }

        GameObject.Find("Canvas").GetComponent<MainMenuGUI>().UpdateSandboxButtonVisiblity();
        m_guiManager.GetAchievementProgress().UpdateProgress();
    }

    /// <summary>
    /// Returns the first index at or after startFrom whose flag is false, or
    /// ACHIEVEMENTS_ORDER.Count when none is left; with flags true, true, false and startFrom 0 it
    /// returns 2. m_completedAchievements must be at least ACHIEVEMENTS_ORDER.Count long.
    /// </summary>
    public static int GetNextAchievementId(int startFrom)
	{
		for( int i = startFrom; i < BaseAchievement.ACHIEVEMENTS_ORDER.Count; ++i)
        {
            if(!m_completedAchievements[i])
			{
				return i;
			}
        }
		return BaseAchievement.ACHIEVEMENTS_ORDER.Count;
	}

    // SAVE DATA

    public static GameData gameData
    {
        get { return m_gameData; }
        // Replacing the data does not update the scene; ParseData has to be called for that.
        set { m_gameData = value; }
    }


    /// <summary>
    /// Clears and refills the list with the first TOTAL_WEAPONS values; a shorter array throws,
    /// extra entries are ignored.
    /// </summary>
    public static void SetUpgrades(int[] upgrades)
    {
        m_gameData.m_upgrades.Clear();
        for (int i = 0; i < PlacementGrid.TOTAL_WEAPONS; i++)
        {
            m_gameData.m_upgrades.Add(upgrades[i]);
        }
    }

    /// <summary>
    /// Replaces the saved main layout with a snapshot of the given objects; each needs GridElement
    /// and BaseWeapon components. Nothing is written to disk until Save runs.
    /// </summary>
    public static void SetObjects(List<GameObject> objects)
    {
        m_gameData.m_objects.Clear();
        for (int i = 0; i < objects.Count; i++)
        {
            GameObject obj = objects[i];
            GridElement gridElem = obj.GetComponent<GridElement>();
            ObjectType newObject = new ObjectType();
            // z is stored here but CreateGameWeapons drops it on restore.
            newObject.pos = obj.transform.position;
            newObject.scale = obj.transform.localScale;
            newObject.rotation = obj.transform.rotation;
            newObject.type = gridElem.GetWeaponType();
            newObject.placementType = gridElem.GetMyPlacement();
            newObject.rotationSpeed = obj.GetComponent<BaseWeapon>().m_rotationSpeed;
            m_gameData.m_objects.Add(newObject);
        }
    }

    /// <summary>
    /// Same snapshot as SetObjects, kept in the sandbox list.
    /// </summary>
    public static void SetSandboxObjects(List<GameObject> objects)
    {
        m_gameData.m_objectsSandbox.Clear();
        for (int i = 0; i < objects.Count; i++)
        {
            GameObject obj = objects[i];
            GridElement gridElem = obj.GetComponent<GridElement>();
            ObjectType newObject = new ObjectType();
            newObject.pos = obj.transform.position;
            newObject.scale = obj.transform.localScale;
            newObject.rotation = obj.transform.rotation;
            newObject.type = gridElem.GetWeaponType();
            newObject.placementType = gridElem.GetMyPlacement();
            newObject.rotationSpeed = obj.GetComponent<BaseWeapon>().m_rotationSpeed;
            m_gameData.m_objectsSandbox.Add(newObject);
        }
    }

    /// <summary>
    /// Only the in-memory flag changes; it reaches disk with the next Save. id must be below
    /// BaseAchievement.TOTAL_ACHIEVEMENTS.
    /// </summary>
    public static void CompleteAchievement(int id)
    {
        m_completedAchievements[id] = true;
        m_guiManager.GetAchievementProgress().UpdateProgress();
    }

	public static uint GetCompletedAchievementNum()
	{
		uint num = 0;
		// Counts over TOTAL_ACHIEVEMENTS entries, so the array must be at least that long.
		for(int i = 0; i < BaseAchievement.TOTAL_ACHIEVEMENTS; ++i)
		{
			if(m_completedAchievements[i])
			{
				num++;
			}
		}
		return num;
	}

    public static bool CartoonShown()
    {
        return m_gameData.m_cartoonShown;
    }
    public static void SetCartoonShown()
    {
        m_gameData.m_cartoonShown = true;
    }

    public static int GetTutorialProgress()
    {
        return m_gameData.m_tutorialProgress;
    }


    /// <summary>
    /// No save follows; ParseData compares this value with 3 and 7 to choose visible achievement
    /// groups.
    /// </summary>
    public static void SetTutorialProgress2(int val)
    {
        m_gameData.m_tutorialProgress = val;
    }

    public static bool IsSteamAchievementOpened(int id)
    {
        // id must be below TOTAL_STEAM_ACHIEVEMENTS or the array access throws.
        return m_gameData.m_completedSteamAchievements[id];
    }

    public static bool IsSandboxAvaible()
    {
        return m_gameData.m_sandboxAvaible;
    }
    /// <summary>
    /// Acts only the first time: sets the flag, shows the notice and saves at once so the unlock
    /// survives a restart.
    /// </summary>
    public static void OpenSandbox()
    {
        if (!m_gameData.m_sandboxAvaible)
        {
            m_gameData.m_sandboxAvaible = true;
            m_guiManager.ShowSandboxOpen();

            Save(false);
        }
    }

    /// <summary>
    /// Maps an id to its Steam API name; for A_HALF and A_ALL_ACHIEVEMENTS the achievement and stat
    /// are set only when param1 equals param2, so 5 and 10 set nothing and leave the local flag
    /// false. StoreStats and Save run for every id.
    /// </summary>
    public static void OpenSteamAchievement(int id, uint param1 = 0, uint param2 = 0)
    {

        bool saveBeforResult = true;


        switch(id)
        {
            case A_BEGINNING:
                SteamUserStats.SetAchievement("BEGINNING");
                break;
            case A_FIRST_ACHIEVEMENT:
                SteamUserStats.SetAchievement("FIRST_ACHIEVEMENT");
                break;
            case A_HALF:
                saveBeforResult = false;
                if (param1 == param2)
                {
                    SteamUserStats.SetAchievement("HALF_ACHIEVEMENTS");
                    SteamUserStats.SetStat("opened_achievements", (float)param1);
                    saveBeforResult = true;
                }
                break;
            case A_ALL_ACHIEVEMENTS:
                saveBeforResult = false;
                if (param1 == param2)
                {
                    SteamUserStats.SetAchievement("ALL_ACHIEVEMENTS");
                    SteamUserStats.SetStat("opened_achievements", (float)param1);
                    saveBeforResult = true;
                }
                break;
            case A_TUTORIAL_COMPLETED:
                SteamUserStats.SetAchievement("TUTORIAL_COMPLETED");
                break;
            case A_BULETALITY:
                SteamUserStats.SetAchievement("BULETALITY");
                break;
            case A_Plasmality:
                SteamUserStats.SetAchievement("Plasmality");
                break;
            case A_Bladeality:
                SteamUserStats.SetAchievement("Bladeality");
                break;
            case A_Sawality:
                SteamUserStats.SetAchievement("Sawality");
                break;
            case A_Portality:
                SteamUserStats.SetAchievement("Portality");
                break;
            case A_Fireality:
                SteamUserStats.SetAchievement("Fireality");
                break;
            case A_Rocketality:
                SteamUserStats.SetAchievement("Rocketality");
                break;
            case A_Blackholeality:
                SteamUserStats.SetAchievement("Blackholeality");
                break;
            case A_Bombality:
                SteamUserStats.SetAchievement("Bombality");
                break;
            case A_Lightningality:
                SteamUserStats.SetAchievement("Lightningality");
                break;
            case A_Gravitality:
                SteamUserStats.SetAchievement("Gravitality");
                break;
            case A_Maceality:
                SteamUserStats.SetAchievement("Maceality");
                break;
            case A_Shurikenality:
                SteamUserStats.SetAchievement("Shurikenality");
                break;
            case A_Piranhality:
                SteamUserStats.SetAchievement("Piranhality");
                break;
            case A_Shotgunality:
                SteamUserStats.SetAchievement("Shotgunalit");
                break;
            case A_Discality:
                SteamUserStats.SetAchievement("Discality");
                break;
            case A_Laserality:
                SteamUserStats.SetAchievement("Laserality");
                break;
            case A_Fatality:
                SteamUserStats.SetAchievement("Fatality");
                break;
            case A_Stakeality:
                SteamUserStats.SetAchievement("Stakeality");
                break;
            case A_Poisonality:
                SteamUserStats.SetAchievement("Poisonality");
                break;
            case A_Spikeality:
                SteamUserStats.SetAchievement("Spikeality");
                break;
            case A_Monstrality:
                SteamUserStats.SetAchievement("Monstrality");
                break;
            case A_Frozenality:
                SteamUserStats.SetAchievement("Frozenality");
                break;
            case A_Grenadality:
                SteamUserStats.SetAchievement("Grenadality");
                break;
            case A_Wallality:
                SteamUserStats.SetAchievement("Wallality");
                break;
            case A_dummy:
                SteamUserStats.SetAchievement("dummy");
                break;
            case A_D20000:
                SteamUserStats.SetAchievement("D20000");
                break;
            case A_D30000:
                SteamUserStats.SetAchievement("D30000");
                break;
            case A_boss:
                SteamUserStats.SetAchievement("boss");
                break;
            case A_Springality:
                SteamUserStats.SetAchievement("Springality");
                break;
            case A_Crossbowality:
                SteamUserStats.SetAchievement("Crossbowality");
                break;
            case A_Minality:
                SteamUserStats.SetAchievement("Minality");
                break;
        }
        SteamUserStats.StoreStats();

        if (saveBeforResult)
        {
            // An id with no case still sets its flag here, and an id of 37 or more throws.
            m_gameData.m_completedSteamAchievements[id] = true;
        }
        Save(false);
    }

    // Restricts the local save file to the types the game data is made of.
    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Covers GameData, the types it contains and the collections that hold them.
        /// </summary>
        private static readonly HashSet<Type> s_allowedTypes = new HashSet<Type>
        {
            typeof(GameData), typeof(ObjectType), typeof(SerializableVector3), typeof(SerializableQuaternion),
            typeof(List<ObjectType>), typeof(List<int>), typeof(ObjectType[]), typeof(int[]), typeof(bool[])
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the name with its assembly; an unresolved name gives null and is rejected
            // like an unlisted type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !s_allowedTypes.Contains(type))
            {
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
            return type;
        }
    }
}
