/// <summary>
/// How many copies of one road AssetManager builds into its pool before the run.
/// </summary>
public class LoadMapInfo
{
    public int num;
}
