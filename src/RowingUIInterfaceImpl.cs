/*
 * Answers the rowing UI's queries by reading the camera from the follow camera's object and the
 * coin count from the item manager.
 */
using System;
using UnityEngine;

public class RowingUIInterfaceImpl : RowingUIInterface
{
	public Camera GetMainCamera()
	{
		return CameraFollowSc.self.gameObject.GetComponent<Camera>();
	}
	
	public int GetCoinNum()
	{	
		Debug.Log("RowingUIInterfaceImpl->GetCoinNum");
		// The coin total is the Count of the item stored under ItemID.COIN.
		return ItemManager.instance.GetItem(ItemID.COIN).Count;
	}
	
	public void PayBuyStoreGoods(Item goodsID)
	{
	}
	
	public void PayBuyStoreGoods(int goodsId)
	{
	}
}
