/*
 * Holds one reward pack. Parse turns a comma-separated content string into Items, and getItems
 * reorders that list in place before returning it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EggRewardPack
{
    public int id;
    public string content;
    public List<Item> items = new List<Item>();
    public List<Item> getItems()
    {
        int i;
        int count = items.Count;
        // Ten random pair swaps shuffle the list in place, so the same list object is returned,
        // and each later call reorders it again.
        for (i = 0; i < 10; i++)
        {
            int index1 = UnityEngine.Random.Range(0, count);
            int index2 = UnityEngine.Random.Range(0, count);
            Item item1 = items[index1];
            Item item2 = items[index2];
            items[index1] = item2;
            items[index2] = item1;

        }
        return items;
    }

    public void Parse()
    {
        string[] arr = content.Split(',');
        int len = arr.Length;
        string entry = "";
        int itemId = -1;
        for (int i = 0; i < len; i++)
        {
            entry = arr[i];
            // Each entry is id_count_level; for example "5_3_1" yields a clone of item 5 with
            // count 3 and level 1, while ids of zero or below add nothing.
            string[] parts = entry.Split('_');
            // 有效格式
            if (int.TryParse(parts[0], out itemId))
            {
                // id为-1为金币，-2钻石，取到道具
                if (itemId > 0)
                {
                    int count = 0;
                    int.TryParse(parts[1], out count);
                    Item item = ItemManager.instance.CloneItem(itemId, count);
					int level =0;
					int.TryParse(parts[2],out level);
					item.Level =level;
                    items.Add(item);
                }
            }
        }
    }
}
