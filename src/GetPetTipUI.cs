using UnityEngine;

/// <summary>
/// Tip of a reward got from an egg; the reward and its type are set before the panel is shown.
/// </summary>
public class GetPetTipUI : MonoBehaviour
{
    public static string Name = "GetPetTipPanel";
    public static EggRewardType type;
    public static Item reward;

    public UISprite spLogo;
    public UILabel labName;

    void OnEnable()
    {
        spLogo.spriteName = reward.spriteName;
        labName.text = reward.name + " x" + reward.Count;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
