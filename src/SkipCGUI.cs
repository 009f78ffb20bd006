using UnityEngine;

/// <summary>
/// The skip button over the opening cutscene (panel "SkipCGPanel"): it ends the cutscene through
/// the UI interface; GameControl.ShowGameUI hides the panel.
/// </summary>
public class SkipCGUI : MonoBehaviour
{
    void OnClickSkip()
    {
        LTUIInterface.instance.mInf.overCg();
    }
}
