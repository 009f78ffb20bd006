// The scenes the game loads, built in code as Unity's scene files would hold them: each root object is made here or
// instantiated from a prefab file under Resources/Scenes/<scene>/.
using UnityEngine;

public static class Scenes
{
    public const string First = "Menu";

    public static void Register()
    {
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Game", () => BuildRun(false));
        Engine.RegisterScene("BossGame", () => BuildRun(false, "P_1_24,"));
        Engine.RegisterScene("ChaseGame", () => BuildRun(false));
        Engine.RegisterScene("LevelGame", () => BuildRun(true));
    }

    // The objects the game keeps across scene loads (each marks itself DontDestroyOnLoad).
    // The Java side of the channel SDK is registered first: the SDK object asks for it when it wakes.
    public static void Boot()
    {
        AndroidSdk.SdkAPI.Install();
        new GameObject("UI Root", typeof(UIManager));
        new GameObject("MusicManager", typeof(MusicManager));
        new GameObject("LTUIInterface", typeof(LTUIInterface));
        new GameObject("ItemManager", typeof(ItemManager));
        new GameObject("PaymentManager", typeof(PaymentManager));
        new GameObject("RoleManager", typeof(RoleManager));
        new GameObject("ModelLevelManager", typeof(ModelLevelManager));
        new GameObject("VipManager", typeof(VipManager));
        new GameObject("RandomMissionManager", typeof(RandomMissionManager));
        new GameObject("AldeniaManager", typeof(AldeniaManager), typeof(SDKManager), typeof(DevieceLogManager), typeof(RankManager), typeof(ConfigUpdateManager));
        new GameObject("ProjectControl", typeof(ProjectControl));
    }

    // A root object of the scene from its prefab file, under the name the scene gives it.
    static GameObject Part(string path, string name)
    {
        var part = (GameObject)Object.Instantiate(Resources.Load("Scenes/" + path, typeof(GameObject)));
        part.name = name;
        return part;
    }

    static void BuildMenu()
    {
        Part("Menu/Start", "Start");
        Part("Menu/MainCamera", "Main Camera");
        Part("Menu/Flog", "Flog");
        Part("Menu/Monkey", "Monkey");
        Part("Menu/MenuSounds", "MenuSounds");
    }

    // The run: the boat first, then the road (GroundManager looks both up when it wakes), the camera and the game's
    // managers, joined as the scene's inspector joins them.
    // The boss-only scene's road list starts with its boss entry (bossFirst, "P_1_<speed>,").
    static void BuildRun(bool levelMode, string bossFirst = "")
    {
        GameObject player = Part("Game/Player", "Player");
        Part("Game/Grounds", "Grounds");
        GameObject roadManagers = Part("Game/RoadManagers", "RoadManagers");
        MapRandom roads = roadManagers.GetComponent<MapRandom>();
        roads.Themes[0] = bossFirst + roads.Themes[0];
        Part("Game/Camera", "Main Camera").GetComponentInChildren<SkyBoxSet>().groundsManager = roadManagers.GetComponent<GroundManager>();
        GameObject control = Part("Game/GameControl", "GameControl");
        GameControl game = control.GetComponent<GameControl>();
        game.isLevelMode = levelMode;
        game.rowingBoatControl = player.GetComponent<RowingBoatControl>();
        game.startCGCtrl = (StartCGCtrl)Object.FindObjectOfType(typeof(StartCGCtrl));
        control.GetComponent<LevelModelManager>().enabled = levelMode;
    }
}
