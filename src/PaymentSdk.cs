using UnityEngine;

/// <summary>
/// The channel's Java payment SDK (SdkAPI). A payment's answer comes later by UnitySendMessage to the
/// named object and method, as "chargeId_result" with result "1" when paid.
/// </summary>
public class PaymentSdk
{
    private const string JavaClassName = "com.dorteza.gamecenter.sdk.offline.api.SdkAPI";

    private AndroidJavaClass javaClass;

    private AndroidJavaClass Java
    {
        get
        {
            if (javaClass == null)
            {
                javaClass = new AndroidJavaClass(JavaClassName);
            }
            return javaClass;
        }
    }

    public bool isHaveInternet
    {
        get { return Java.CallStatic<bool>("isHaveInternet"); }
    }

    public bool IsUseNewUISystem
    {
        get { return Java.CallStatic<bool>("isUseNewUISystem"); }
    }

    public void pay(string gameObjectName, string callbackMethod, int chargeId, string priceInMoney, string description)
    {
        Java.CallStatic("payT", gameObjectName, callbackMethod, chargeId, priceInMoney, description);
    }
}
