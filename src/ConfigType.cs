/// <summary>
/// Kind of config file (chooses its folder).
/// </summary>
public enum ConfigType
{
    FILE_OTHER
}
