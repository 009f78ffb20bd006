/// <summary>
/// The gift pack the server pushes: its "pushType" parameter names the pack (1..4 = mum, pet, dad, reward pack) and
/// "advanceButtonPosition" the page it shows on.
/// </summary>
public class ShowGiftsBoxManager
{
    private static ShowGiftsBoxManager sInstance;

    public static ShowGiftsBoxManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new ShowGiftsBoxManager();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Shows the pushed pack when the push is for this page, unless it is a one-time pack already bought.
    /// </summary>
    public void TryShow(GiftPushPageId page)
    {
        int pushType = GameDataManager.getVali(G_DataType.PUSH_TYPE);
        if (pushType < 1 || pushType > 4 || GameDataManager.getVali(G_DataType.PUSH_POSSITION) != (int)page)
        {
            return;
        }
        LibaoType type = (LibaoType)(pushType - 1);
        if (type == LibaoType.mumLibao && MsgSaveManager.getInt(MsgSaveTag.bHasBoughtMumLibao) != 0
            || type == LibaoType.rwdLibao && MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao) != 0)
        {
            return;
        }
        UIManager.instance.ShowPanel(GifUI.Name);
        GifUI.instance.showByType(type, null, 0, 0, 0, 0f);
    }
}
