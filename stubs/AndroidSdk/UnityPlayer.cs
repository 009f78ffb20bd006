// Stand-in for com.unity3d.player.UnityPlayer: only its static currentActivity (a plain Java object).
using UnityEngine;

namespace AndroidSdk
{
    public class UnityPlayer : IAndroidJavaStandIn
    {
        public const string JavaClass = "com.unity3d.player.UnityPlayer";

        public object Call(string method, object[] a) { throw new AndroidJavaException("java.lang.NoSuchMethodError: " + JavaClass + "." + method); }

        public object GetStatic(string field)
        {
            // Unity's field holds an Activity object, not a class name.
            if (field == "currentActivity") return "com.unity3d.player.UnityPlayerActivity";
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
        }
    }
}
