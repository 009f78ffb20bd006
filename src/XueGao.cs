/*
 * On any trigger contact, deactivates itself, plays the UI animation with argument 3, plays the
 * coin sound and shows the gold effect. Each UI or sound call is skipped when its manager or panel
 * is missing.
 */
using UnityEngine;
public class XueGao : MonoBehaviour
{

    void OnTriggerEnter(Collider player)
    {
        gameObject.SetActiveRecursively(false);
        if (UIManager.instance != null) UIManager.instance.CallPanelFunction("GameRunPanel", "PlayBingGanAni",3);

        if (MusicManager.instance != null)
            MusicManager.instance.PlayCoin();

        if (UIManager.instance != null && UIManager.instance.GetPanel("GameRunPanel") != null)
        {
            UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }

}
