/// <summary>
/// Kinds of configuration file: plain JSON, language JSON, or asset bundle.
/// </summary>
public enum ConfigFileType
{
    json = 0,
    langJson = 1,
    assetBundle = 2,
}
