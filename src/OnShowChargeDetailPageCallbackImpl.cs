/*
 * Builds the purchase confirmation text for a charge request and opens UIChargeDitail with it.
 * Returning false means no page was shown.
 */
using UnityEngine;
using System;

public class OnShowChargeDetailPageCallbackImpl : OnShowChargeDetailPageListener {
	
	public bool Show(int itemId, chargeConfig config, string tag, ChargeType type, Action<bool> callback)
	{
		string msg = "";
		
		switch (type) {
		case ChargeType.ChargeType_BUY: //购买
			// Item 803 gets no dialog.
			if (itemId == 803)
				return false;
			
			string count = "";
			// A count appears only for items 1 and 2 with a positive config.count. Money 6 and
			// count 100 give "是否花费6元购买100" followed by the item name.
			if (itemId == 2 || itemId == 1) {
				count = config.count > 0 ? config.count + "" : "";
			}
			msg = "是否花费" + config.money + "元购买" + count + ItemManager.instance.GetItem(itemId).name + "?";
			break;
		case ChargeType.ChargeType_ActionEx: // 一键满级
			msg = "是否花费" + config.money + "元一键满级" + ItemManager.instance.GetItem(itemId).name + "?";
			break;
		case ChargeType.ChargeType_Action: // 升级
			msg = "是否花费" + config.money + "元升级" + ItemManager.instance.GetItem(itemId).name + "?";
			break;
		case ChargeType.ChargeType_DYNAMICPET: // 限时宠物，本次支付没太多关系
			return false;
		}
		// Any type not listed reaches here with an empty message.
		UIChargeDitail.Show(config.desc, msg, callback);
		return true;
	}
}
