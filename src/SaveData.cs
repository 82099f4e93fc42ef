using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's progress, saved as JSON in Application.persistentDataPath.
/// </summary>
[System.Serializable]
public class SaveData
{
    [System.Serializable]
    public class MainData
    {
        public string playerName = "";
        public int totalRetry;
        public int totalTurn;
        public int totalDamage;
        public float playTime;
        /// <summary>
        /// Kept as two lists because JsonUtility does not serialize dictionaries; a key and its
        /// value share an index.
        /// </summary>
        public List<string> booleanKeys = new List<string>();
        public List<bool> booleanValues = new List<bool>();

        public string GetPlayerName()
        {
            return playerName;
        }

        public float GetPlayTime()
        {
            return playTime;
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            int i = booleanKeys.IndexOf(key);
            // An unknown key gives defaultValue and is not stored.
            return i < 0 ? defaultValue : booleanValues[i];
        }

        public void SetBoolean(string key, bool value)
        {
            int i = booleanKeys.IndexOf(key);
            if (i < 0)
            {
                // Both lists grow together, which keeps the indexes matched.
                booleanKeys.Add(key);
                booleanValues.Add(value);
            }
            else
            {
                booleanValues[i] = value;
            }
        }
    }

    /// <summary>
    /// The six rush stages, 0 to 5.
    /// </summary>
    [System.Serializable]
    public class RushData
    {
        /// <summary>
        /// Indexed by stage 0 to 5; any other stage throws IndexOutOfRangeException.
        /// </summary>
        public bool[] defeated = new bool[6];
        public bool[] unlocked = new bool[6];
        public int[] stars = new int[6];

        public bool IsDefeated(int stage)
        {
            return defeated[stage];
        }

        public bool IsUnlocked(int stage)
        {
            return unlocked[stage];
        }

        public void SetUnlocked(int stage, bool value)
        {
            unlocked[stage] = value;
        }
    }

    // フィールド ---
    public MainData main = new MainData();
    public RushData rush = new RushData();
    private static SaveData instance;

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "savedata.json"); }
    }

    public static SaveData Instance
    {
        get
        {
            if (instance == null)
            {
                // Read once and kept; later changes to the file are not seen, and without a file
                // the defaults hold until Save writes one.
                instance = File.Exists(FilePath) ? JsonUtility.FromJson<SaveData>(File.ReadAllText(FilePath)) : new SaveData();
            }
            return instance;
        }
    }

    public void Save()
    {
        File.WriteAllText(FilePath, JsonUtility.ToJson(this));
    }
}
