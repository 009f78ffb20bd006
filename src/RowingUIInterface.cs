using UnityEngine;

/// <summary>
/// Camera, coin count and store payments asked of the game by the UI; RowingUIInterfaceImpl implements it.
/// </summary>
public interface RowingUIInterface
{
    Camera GetMainCamera();
    int GetCoinNum();
    void PayBuyStoreGoods(Item goodsID);
    void PayBuyStoreGoods(int goodsId);
}
