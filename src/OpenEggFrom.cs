/// <summary>
/// What opened the egg panel.
/// </summary>
public enum OpenEggFrom
{
    Exchange_Pet,
    Role_Fragment,
    Role_Upgrade_Fragment,
    Evolue_Pet
}
