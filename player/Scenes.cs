// The scenes the game loads, built in code as Unity's scene files would hold them.
using UnityEngine;

public static class Scenes
{
    public const string First = "Start";

    public static void Register()
    {
        Engine.RegisterScene(First, BuildStart);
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
