using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    /// <summary>
    /// Collections are created here so a new record never holds null lists or arrays.
    /// </summary>
    public GameData()
    {
        m_objects = new List<ObjectType>();
        m_objectsSandbox = new List<ObjectType>();
        m_upgrades = new List<int>();
        m_completedAchievements = new bool[BaseAchievement.TOTAL_ACHIEVEMENTS];
        m_completedSteamAchievements = new bool[GameSave.TOTAL_STEAM_ACHIEVEMENTS];
    }

    public int m_euros;
    public int m_dollars;
    public int m_damageRecord;
    /// <summary>
    /// A fresh record starts at 550, so any save that has gone through Save holds at least 551.
    /// </summary>
    public int m_version = 550;

    public bool m_cartoonShown = false;
    public int m_tutorialProgress = 0;
    /// <summary>
    /// Not read by GameSave; sandbox access is stored in m_sandboxAvaible.
    /// </summary>
    public bool m_sandboxOpened = false;
    public bool m_sandboxAvaible = false;

    public List<ObjectType> m_objects;
    public List<ObjectType> m_objectsSandbox;
    public List<int> m_upgrades;
    public bool[] m_completedAchievements;
    public bool[] m_completedSteamAchievements;
}

[System.Serializable]
public class ObjectType
{
    public SerializableVector3 pos;
    public SerializableVector3 scale;
    public SerializableQuaternion rotation;
    public int type;
    public int placementType;
    public float rotationSpeed;
}

[System.Serializable]
public struct SerializableVector3
{
    /// <summary>
    /// x component
    /// </summary>
    public float x;

    /// <summary>
    /// y component
    /// </summary>
    public float y;

    /// <summary>
    /// z component
    /// </summary>
    public float z;

    /// <summary>
    /// Constructor
    /// </summary>
    public SerializableVector3(float rX, float rY, float rZ)
    {
        x = rX;
        y = rY;
        z = rZ;
    }

    /// <summary>
    /// Returns a string representation of the object
    /// </summary>
    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}]", x, y, z);
    }

    /// <summary>
    /// Automatic conversion from SerializableVector3 to Vector3
    /// </summary>
    public static implicit operator Vector3(SerializableVector3 rValue)
    {
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }

    /// <summary>
    /// Automatic conversion from Vector3 to SerializableVector3
    /// </summary>
    public static implicit operator SerializableVector3(Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}

/// <summary>
/// Wrapper for Unity's Quaternion class. Provides conversion to and from a regular Quaternion.
/// </summary>
[System.Serializable]
public struct SerializableQuaternion
{
    /// <summary>
    /// x component
    /// </summary>
    public float x;

    /// <summary>
    /// y component
    /// </summary>
    public float y;

    /// <summary>
    /// z component
    /// </summary>
    public float z;

    /// <summary>
    /// w component
    /// </summary>
    public float w;

    /// <summary>
    /// Constructor
    /// </summary>
    public SerializableQuaternion(float rX, float rY, float rZ, float rW)
    {
        x = rX;
        y = rY;
        z = rZ;
        w = rW;
    }

    /// <summary>
    /// Returns a string representation of the object
    /// </summary>
    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
    }

    /// <summary>
    /// Automatic conversion from SerializableQuaternion to Quaternion
    /// </summary>
    public static implicit operator Quaternion(SerializableQuaternion rValue)
    {
        return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }

    /// <summary>
    /// Automatic conversion from Quaternion to SerializableQuaternion
    /// </summary>
    public static implicit operator SerializableQuaternion(Quaternion rValue)
    {
        return new SerializableQuaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }

    
}
