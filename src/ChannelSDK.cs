/// <summary>
/// The channel SDK as SDKManager hands it out: game events the channel is told of, through
/// AldeniaSDK's common method (keyed by the event's name).
/// </summary>
public class ChannelSDK
{
    private AldeniaSDK sdk;

    public ChannelSDK(AldeniaSDK sdk)
    {
        this.sdk = sdk;
    }

    public void OnGamePause()
    {
        sdk.CallCommonMethod("onGamePause", null, null);
    }
}
