// The scenes the game loads, built in code as Unity's scene files would hold them.
using UnityEngine;

public static class Scenes
{
    public const string First = "Start";

    public static void Register()
    {
        Engine.RegisterScene(First, BuildStart);
    }

    // The objects the game keeps across scene loads (each marks itself DontDestroyOnLoad).
    public static void Boot()
    {
        new GameObject("UI Root", typeof(UIManager));
        new GameObject("MusicManager", typeof(MusicManager));
        new GameObject("LTUIInterface", typeof(LTUIInterface));
        new GameObject("ItemManager", typeof(ItemManager));
    }

    static GameObject MainCamera()
    {
        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        return camera;
    }

    static void BuildStart()
    {
        MainCamera();
    }
}
