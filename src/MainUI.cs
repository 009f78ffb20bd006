/// <summary>
/// Switches of the main UI. bCardLastRateUsable: whether a toy card may still drop when one short
/// of 30; the server decides it (parameter GameSrvCtl.strGameRunUI_KaPianRate), off until it does.
/// </summary>
public static class MainUI
{
    public static bool bCardLastRateUsable
    {
        get { return ServerData.GetBoolParam(GameSrvCtl.strGameRunUI_KaPianRate, false); }
    }
}
