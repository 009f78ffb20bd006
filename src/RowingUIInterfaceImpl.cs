using System;
using UnityEngine;

public class RowingUIInterfaceImpl : RowingUIInterface
{
	public Camera GetMainCamera()
	{
		// Looks up the Camera on the follow object each call; CameraFollowSc.self must already be
		// set.
		return CameraFollowSc.self.gameObject.GetComponent<Camera>();
	}
	
	public int GetCoinNum()
	{	
		Debug.Log("RowingUIInterfaceImpl->GetCoinNum");
		// Narrows the item count to int, so counts beyond int range would wrap.
		return (int)(ItemManager.instance.GetItem(ItemID.COIN).Count);
	}
	
	public void PayBuyStoreGoods(Item goodsID)
	{
	}
	
	public void PayBuyStoreGoods(int goodsId)
	{
	}
}
