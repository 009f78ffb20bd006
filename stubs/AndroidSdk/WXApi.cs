// Stand-in for the WeChat share class com.dorteza.wxsdk.api.WXApi: WeChat is there and a share succeeds ("1").
using UnityEngine;

namespace AndroidSdk
{
    public class WXApi : IAndroidJavaStandIn
    {
        public const string JavaClass = "com.dorteza.wxsdk.api.WXApi";

        public object Call(string method, object[] a)
        {
            Debug.Log("WXApi." + method + "(" + string.Join(", ", a) + ")");
            switch (method)
            {
                case "checkWXShare": return true;
                case "shareWeiXin": SdkAPI.Push((string)a[2], "1"); return null;
                default: throw new AndroidJavaException("java.lang.NoSuchMethodError: " + JavaClass + "." + method);
            }
        }

        public object GetStatic(string field) { throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field); }
    }
}
