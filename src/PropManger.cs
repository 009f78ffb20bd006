using UnityEngine;

/// <summary>
/// The prop slots of the run panel.
/// </summary>
public static class PropManger
{
    /// <summary>
    /// A shield ended before its time: the run panel redraws its slots.
    /// </summary>
    public static void DestroyShield()
    {
        if (UIManager.instance != null)
            UIManager.instance.CallPanelFunction("GameRunPanel", "Flush");
    }
}
