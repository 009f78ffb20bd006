using UnityEngine;

/// <summary>
/// Holds the channel SDK: on its first frame it makes the persistent "AldeniaSDK" object (the
/// name the Java side sends its replies to) and starts the SDK. Also holds the SDK's way into the
/// game UI (mUIInf, set by SDKUIController.Initialize) and the log sender.
/// </summary>
public class AldeniaManager : MonoBehaviour
{
    public static AldeniaManager instance;

    public AldeniaSDK aldeniaSDK;
    public SDKUIController mUIInf;
    public LogSender logSender = new LogSender();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        GameObject sdk = new GameObject("AldeniaSDK");
        DontDestroyOnLoad(sdk);
        aldeniaSDK = sdk.AddComponent<AldeniaSDK>();
        aldeniaSDK.initSDK();
    }
}
