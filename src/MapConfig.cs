/// <summary>
/// One step of a road sequence: a road piece (Normal: Road_sceneID_mapID with layout obstacleID, 1-based, at speed) or a
/// command (process: mapID is the command, speed its argument).
/// </summary>
public class MapConfig
{
    public MapType type;
    public int sceneID;
    public int mapID;
    public int obstacleID;
    public float speed;

    public MapConfig(MapType type, int sceneID, int mapID, int obstacleID, float speed)
    {
        this.type = type;
        this.sceneID = sceneID;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;
    }
}
