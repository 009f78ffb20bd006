/*
 * Depth-first name search over a transform and its descendants, returning the first exact match in
 * child order, or null.
 */
using UnityEngine;

public class GameHelper {

    public static Transform FindChildByName(Transform tr,string childName)
    {
        if(tr.name == childName) 
            return tr;
        else
        {
            for(int i = 0;i < tr.childCount;i++)
            {
                Transform found = FindChildByName(tr.GetChild(i),childName);
                if(found != null) return found;
            }
            return null;
        }
    }
}
