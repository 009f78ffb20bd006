/*
 * Keeps the physical point display current. While the component is enabled, a coroutine rewrites
 * the count every 0.2 s and shows the recovery time unless the count is at its maximum. Once
 * ModelLevelManager reports permanent status, the display switches to the maximum count and
 * permanent text, hides the buy button and stops refreshing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 体力值组件
/// </summary>
public class UI_Physical:MonoBehaviour {

    public UILabel physicalPoint;
    public UILabel remainTime;
    public Transform button;

    public UILabel physicalLabel;
    void OnEnable()
    {
        // Started by name so that StopCoroutine with the same name can stop it.
        StartCoroutine("showPhysicalMessage");

        if (ModelLevelManager.instance.isPermanent())
        {
            stopUpdatePhysicalMessage();
        }    
    }

    public void OnClickBuyPhysicalButton()
    {
        UIManager.instance.ShowPanel("ModelLeveBuyPhysicalPanel", 0);
    }


    void stopUpdatePhysicalMessage()
    {
        physicalPoint.text = "x" + ModelLevelManager.instance.getMaxPhysicalNumber();
        remainTime.text = ConstType.PERMANENT_PHYSICAL;
        button.gameObject.SetActive(false);
        StopCoroutine("showPhysicalMessage");
    }

    IEnumerator showPhysicalMessage()
    {
        while (true)
        {
            physicalPoint.text = "x" + ModelLevelManager.instance.getPhysicalNumber();
            // At the maximum the recovery time is left blank.
            if (ModelLevelManager.instance.getPhysicalNumber() == ModelLevelManager.instance.getMaxPhysicalNumber())
            {
                remainTime.text = "";
            }
            else {
                remainTime.text = ModelLevelManager.instance.getRemainTimeForRecoverPhysicalString();
            }

            if (ModelLevelManager.instance.isPermanent())
                stopUpdatePhysicalMessage();

            yield return new WaitForSeconds(0.2f);
        }
    }
}
