using UnityEngine;

/// <summary>
/// Panel "StorePanel", the coin and diamond store: a row for each buy charge of coins or diamonds in the charge
/// table, bought through PaymentManager, which adds the pack only once it is paid.
/// </summary>
public class StoreUI : MonoBehaviour
{
    public Transform grid;
    public GameObject itemPrefab;

    void Awake()
    {
        foreach (int itemId in new int[] { (int)ItemID.Coin, (int)ItemID.Diamond })
        {
            Item item = ItemManager.instance.GetItem(itemId);
            foreach (chargeConfig c in PaymentManager.instance.GetBuyCharges(itemId))
            {
                StoreItemModel model = new StoreItemModel { ID = c.id, title = item.name, description = c.desc, price = c.money + "元", bigspriteName = item.spriteName };
                Transform row = NGUITools.AddChild(grid.gameObject, itemPrefab).transform;
                row.Find("Icon").GetComponent<UISprite>().spriteName = model.bigspriteName;
                row.Find("Title").GetComponent<UILabel>().text = model.title;
                row.Find("Desc").GetComponent<UILabel>().text = model.description;
                row.Find("Price").GetComponent<UILabel>().text = model.price;
                GameObject buy = row.Find("Buy").gameObject;
                buy.name = "Buy" + model.ID;
                UIEventListener.Get(buy).onClick = delegate { PaymentManager.instance.StartBuyItem(c.id, c.itemId, c.count, null); };
            }
        }
    }

    /// <summary>
    /// Hides the store; the pet screen's pet, hidden while the store is open, shows again.
    /// </summary>
    void OnClose()
    {
        UIManager.instance.HidePanel("StorePanel");
        UIManager.instance.CallPanelFunction("CheckPetPanel", "setPetAnimValid", true);
    }
}
