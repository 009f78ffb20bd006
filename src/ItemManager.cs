using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's items: definitions from data/itemConfig, counts and levels saved in PlayerPrefs.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public static ItemManager instance;

    private List<Item> itemList = new List<Item>();
    private Dictionary<int, Item> items = new Dictionary<int, Item>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        FileUtil.loadConfig("itemConfig", ref itemList, null, false);
        foreach (Item item in itemList)
        {
            item.Count = PlayerPrefs.GetInt(CountKey(item.itemId), item.Count);
            item.Level = PlayerPrefs.GetInt(LevelKey(item.itemId), item.Level);
            items[item.itemId] = item;
        }
    }

    private static string CountKey(int itemId)
    {
        return "ItemCount_" + itemId;
    }

    private static string LevelKey(int itemId)
    {
        return "ItemLevel_" + itemId;
    }

    /// <summary>
    /// The live item, or null for an unknown id.
    /// </summary>
    public Item GetItem(int itemId)
    {
        Item item;
        items.TryGetValue(itemId, out item);
        return item;
    }

    public Item GetItem(ItemID itemId)
    {
        return GetItem((int)itemId);
    }

    public void AddItem(int itemId, int num)
    {
        Item item = GetItem(itemId);
        if (item == null)
        {
            return;
        }
        item.Count += num;
        PlayerPrefs.SetInt(CountKey(itemId), item.Count);
        GameEventDispatcher.dispatcherEvent(this, new ItemCountChangeEvent((ItemID)itemId));
    }

    public void AddItem(ItemID itemId, int num)
    {
        AddItem((int)itemId, num);
    }

    /// <summary>
    /// Takes num of the item; false, and nothing taken, when fewer are owned.
    /// </summary>
    public bool UseItem(int itemId, int num)
    {
        Item item = GetItem(itemId);
        if (item == null || item.Count < num)
        {
            return false;
        }
        AddItem(itemId, -num);
        return true;
    }

    public bool UseItem(ItemID itemId, int num)
    {
        return UseItem((int)itemId, num);
    }

    public void UpgradeItem(int itemId, int levels)
    {
        Item item = GetItem(itemId);
        if (item == null)
        {
            return;
        }
        item.Level += levels;
        PlayerPrefs.SetInt(LevelKey(itemId), item.Level);
        GameEventDispatcher.dispatcherEvent(this, new ItemUpgradeEvent((ItemID)itemId));
    }

    /// <summary>
    /// A detached copy holding count; a blank item of that id when the id is unknown.
    /// </summary>
    public Item CloneItem(int itemId, int count)
    {
        Item item = GetItem(itemId);
        Item copy = item == null ? new Item() : JsonMapper.ToObject<Item>(JsonMapper.ToJson(item));
        copy.itemId = itemId;
        copy.Count = count;
        return copy;
    }

    /// <summary>
    /// The owned items as "id_count_level" joined by commas, for the server.
    /// </summary>
    public string GetItemDataString()
    {
        List<string> owned = new List<string>();
        foreach (Item item in itemList)
        {
            if (item.Count > 0)
            {
                owned.Add(item.itemId + "_" + item.Count + "_" + item.Level);
            }
        }
        return string.Join(",", owned.ToArray());
    }
}
