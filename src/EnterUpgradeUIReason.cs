/// <summary>
/// Why the upgrade panel opens.
/// </summary>
public enum EnterUpgradeUIReason
{
    Normal
}
