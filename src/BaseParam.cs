using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed parameters: KEY=value lines of Resources/BaseParam.
/// </summary>
public class BaseParam
{
    private static BaseParam instance;
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public static BaseParam Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BaseParam(Resources.Load<TextAsset>("BaseParam").text);
            }
            return instance;
        }
    }

    private BaseParam(string text)
    {
        foreach (string line in text.Split('\n'))
        {
            // Lines without '=' or starting with it are skipped; a repeated key keeps its last
            // value, and Trim drops a trailing '\r'.
            int i = line.IndexOf('=');
            if (i > 0)
            {
                values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }
    }

    public string GetString(string key)
    {
        // A missing key throws KeyNotFoundException.
        return values[key];
    }
}
