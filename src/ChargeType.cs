/// <summary>
/// Kind of a charge; cast from the SDK's int.
/// </summary>
public enum ChargeType
{
    ChargeType_BUY,
    ChargeType_Action,
    ChargeType_ActionEx,
    ChargeType_DYNAMICPET
}
