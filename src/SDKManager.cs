using UnityEngine;

/// <summary>
/// Hands out the channel SDK (sdkInstance) once AldeniaSDK has started it. SDKManager.instance
/// and SDKManager.Instance are the same object.
/// </summary>
public class SDKManager : MonoBehaviour
{
    public static SDKManager instance;

    public static SDKManager Instance
    {
        get { return instance; }
    }

    public ChannelSDK sdkInstance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize()
    {
        sdkInstance = new ChannelSDK(AldeniaManager.instance.aldeniaSDK);
    }
}
