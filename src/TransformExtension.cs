using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid helpers of the level screens: reward items are copies of a prefab whose root sprite is
/// the item's icon, with a "Count" label and the TweenScale that makes it appear.
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// The children leave at once (so a grid laid out next sees only new items) and are destroyed.
    /// </summary>
    public static void DeleteAllChild(this Transform parent)
    {
        while (parent.childCount > 0)
        {
            GameObject child = parent.GetChild(0).gameObject;
            child.transform.parent = null;
            Object.Destroy(child);
        }
    }

    /// <summary>
    /// One item per entry with its icon and count; with playTween it grows in, else it stands at
    /// full size.
    /// </summary>
    public static void AddItemToGrid(this Transform grid, GameObject prefab, List<Item> items, bool playTween = true)
    {
        foreach (Item item in items)
        {
            AddItem(grid, prefab, item.spriteName, "x" + item.Count, playTween);
        }
    }

    public static void AddItemToGrid(this Transform grid, GameObject prefab, List<string> spriteNames)
    {
        foreach (string spriteName in spriteNames)
        {
            AddItem(grid, prefab, spriteName, "", true);
        }
    }

    public static void RefreshUIGrid(this Transform grid)
    {
        grid.GetComponent<UIGrid>().Reposition();
    }

    static void AddItem(Transform grid, GameObject prefab, string spriteName, string count, bool playTween)
    {
        GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
        go.GetComponent<UISprite>().spriteName = spriteName;
        go.transform.Find("Count").GetComponent<UILabel>().text = count;
        TweenScale tween = go.GetComponent<TweenScale>();
        if (playTween)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        else
        {
            tween.enabled = false;
            go.transform.localScale = Vector3.one;
        }
    }
}
