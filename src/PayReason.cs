/// <summary>
/// Reason logged with a pay intent.
/// </summary>
public enum PayReason
{
    Buy,
    BUY_EGG,
    PET_EVOLVE,
    PAY_REASON_EVOLVE_ADVANCED,
    PR_Upgrade_Upperlimit,
    PR_RoleOpen
}
