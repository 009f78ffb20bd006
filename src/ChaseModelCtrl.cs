/// <summary>
/// Keeps a single shared instance, created lazily by getInstance, that holds an NPCManager and a
/// LevelInfo reference.
/// </summary>
public class ChaseModelCtrl
{

    private static ChaseModelCtrl instance;

    public NPCManager npcManager;

    public LevelInfo levelInfo;

    void Awake()
    {
        instance = this;
    }

    //获得一个当前类的实例  
    public static ChaseModelCtrl getInstance()
    {
        if (null == instance)
        {
            instance = new ChaseModelCtrl();
        }
        return instance;
    }
}
