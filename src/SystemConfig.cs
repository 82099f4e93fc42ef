using System.IO;
using UnityEngine;

/// <summary>
/// The player's settings, saved as JSON in Application.persistentDataPath.
/// </summary>
[System.Serializable]
public class SystemConfig
{
    // フィールド ---
    public MyTextLanguage language;
    public float bgmVolume = 1f;
    public float seVolume = 1f;
    private static SystemConfig config;

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "config.json"); }
    }

    /// <summary>
    /// Without a settings file the volumes are full and the language follows the system's.
    /// </summary>
    public static void LoadConfig()
    {
        // Each call reads the file again and replaces the held settings.
        if (File.Exists(FilePath))
        {
            config = JsonUtility.FromJson<SystemConfig>(File.ReadAllText(FilePath));
            return;
        }
        config = new SystemConfig();
        // Reached only without a settings file; the result is not written, so this repeats on each
        // load until a file exists.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                config.language = MyTextLanguage.Japanese;
                break;
            case SystemLanguage.ChineseSimplified:
                config.language = MyTextLanguage.SimplifiedChinese;
                break;
            case SystemLanguage.ChineseTraditional:
                config.language = MyTextLanguage.TraditionalChinese;
                break;
            default:
                config.language = MyTextLanguage.English;
                break;
        }
    }

    private static SystemConfig Config
    {
        get
        {
            // Loaded on first use, so the getters work before anyone calls LoadConfig.
            if (config == null)
            {
                LoadConfig();
            }
            return config;
        }
    }

    public static MyTextLanguage GetLanguage()
    {
        return Config.language;
    }

    public static float GetBGMVolume()
    {
        return Config.bgmVolume;
    }

    public static float GetSEVolume()
    {
        return Config.seVolume;
    }
}
