/// <summary>
/// What a pet says on the pet screen, by situation; read with XmlSerializer from data/petTalk.
/// </summary>
public class PetTalkText
{
    public string[] idle2;
    public string[] hungry2;
    public string[] tap2;
    public string[] feed2;
    public string[] getOnBoat;
    public string[] getOutBoat;
    public string[] levelup;
}
