using UnityEngine;

/// <summary>
/// The SDK adds it to its own object once (AldeniaSDK.initSDK checks instance).
/// </summary>
public class CheckLUG : MonoBehaviour
{
    public static CheckLUG instance;

    void Awake()
    {
        instance = this;
    }
}
