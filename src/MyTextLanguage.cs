/// <summary>
/// Saved in config.json by number, so reordering changes stored settings.
/// </summary>
public enum MyTextLanguage
{
    English,
    Japanese,
    SimplifiedChinese,
    TraditionalChinese,
}
