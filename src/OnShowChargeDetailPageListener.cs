using System;

/// <summary>
/// Shows the detail page of a charge before it is paid; true when a page was shown, which then answers
/// through callback (true = go on and pay).
/// </summary>
public interface OnShowChargeDetailPageListener
{
    bool Show(int itemId, chargeConfig config, string tag, ChargeType type, Action<bool> callback);
}
