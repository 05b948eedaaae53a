/*
 * Holds the player's coins, rage bonuses, sound and starter pack flags and per-level data, and
 * mirrors them to state.json in the persistent data path. The first instance loads the file in
 * Awake. Callers change the public fields and then call Save to write them back.
 */
using System;
using System.IO;
using PritaLor;
using UnityEngine;

public class PersistentDataManager : MonoBehaviour
{
    public int coinCount;      // Amount of player coins
    public int rageCount;      // How much rage bonuses player has in his storage
    public bool soundMuted;
    public bool starterPackPurchased;
    [SerializeField]
    public PersistentLevelData[] levelData;

    private string fileName;

    private static PersistentDataManager _instance;

    public static PersistentDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("PersistentDataManager not present in the scene. Please add GameManager object");
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            if (GetComponent<GameManager>() == null)
            {
                Debug.LogWarning("More than one PersistentDataManager in the scene");
            }
        }
        else
        {
            _instance = this;
            fileName = Application.persistentDataPath + "/state.json";
            Load();
        }
    }

    public void Save()
    {
        // JsonUtility writes only the public serialized fields, so the private file name and the
        // static instance are left out.
        string gameData = JsonUtility.ToJson(this);
        File.WriteAllText(fileName, gameData);
    }

    public void Load()
    {
        if (!File.Exists(fileName))
        {
            return;
        }

        string data = string.Empty;
        try
        {
            // A read error is logged and leaves data empty, so the fields keep their inspector
            // values.
            data = File.ReadAllText(fileName);
        }
        catch (Exception e)
        {
            Debug.Log("Persistent data missing");
        }

        if (data != string.Empty)
        {
            try
            {
                // Overwrites only the fields present in the JSON; fields missing from an older
                // file keep their current values.
                JsonUtility.FromJsonOverwrite(data, this);
            }
            catch (Exception e)
            {
                Debug.Log("Persistent data corrupted");
            }
        }
    }

    public void ResetSavedData()
    {
        if (!File.Exists(fileName))
        {
            return;
        }

        // Only deletes the file: the values in memory stay as they are, and IsDataSaved now
        // returns false.
        File.Delete(fileName);
    }

    public bool IsDataSaved()
    {
        if (File.Exists(fileName))
        {
            return true;
        }

        return false;
    }
}
