using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The roles of data/roleConfig and the bonuses of the role chosen for the run at its current level. Kept across
/// scene loads.
/// </summary>
public class RoleManager : MonoBehaviour
{
    public static RoleManager instance;

    private List<RoleAttr> roles = new List<RoleAttr>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        FileUtil.loadConfig("roleConfig", ref roles, null, false);
    }

    public RoleAttr getRoleAttr(int roleId)
    {
        return roles.Find(r => r.ID == roleId);
    }

    public float PlayerCoinAdd()
    {
        return AtLevel(r => r.coinAdd);
    }

    public float PlayerUserPropTimeAdd()
    {
        return AtLevel(r => r.propTimeAdd);
    }

    public float PlayerRideSharkTimeAdd()
    {
        return AtLevel(r => r.rideSharkTimeAdd);
    }

    /// <summary>
    /// True while the run's role has a free revive left; revivesUsed counts this run's revives so far.
    /// </summary>
    public bool PlayerResurrectAdd(int revivesUsed)
    {
        return revivesUsed < AtLevel(r => r.freeRevive);
    }

    // The value for the level of the run's role; 0 when the role has none.
    private T AtLevel<T>(System.Func<RoleAttr, T[]> values)
    {
        int roleId = GameDataManager.getVali(G_DataType.GameRoleID);
        RoleAttr attr = getRoleAttr(roleId);
        Item role = ItemManager.instance.GetItem(roleId);
        T[] list = attr == null ? null : values(attr);
        if (list == null || list.Length == 0 || role == null)
        {
            return default(T);
        }
        return list[Mathf.Clamp(role.Level, 1, list.Length) - 1];
    }
}
