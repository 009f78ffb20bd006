using UnityEngine;

/// <summary>
/// Shown while a run scene loads (panel "LoadGameScenePanel"): the share of road and spawn assets
/// loaded so far; GameControl hides it when the run starts.
/// </summary>
public class LoadGameSceneUI : MonoBehaviour
{
    public UISlider progress;
    public UILabel percentLabel;

    void Update()
    {
        float percent = LTUIInterface.instance.mInf.getLoadAssetPercent();
        progress.value = percent;
        percentLabel.text = (int)(percent * 100) + "%";
    }
}
