using System.Collections;
using UnityEngine;

/// <summary>
/// The game's facade, kept across scene loads: the chosen game mode and the calls passed on to the
/// UIInterface that ProjectControl sets.
/// </summary>
public class LTUIInterface : MonoBehaviour
{
    public static LTUIInterface instance;

    public UIInterface mInf;
    public GameModel gameModel = GameModel.NormalType;
    public GameModel gamePrevModel = GameModel.NormalType;
    public bool IsTestPet;

    // The rival's last place and distance ahead (negative once the player has passed it).
    public Vector3 enemyPosition;
    public int enemyDistance;

    // RoleAttr holds one text per role level, attr1..attr5.
    private const int MaxRoleLevel = 5;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetUIInterface(UIInterface inf)
    {
        mInf = inf;
    }

    public int DisCheck
    {
        get { return mInf.disCheck; }
        set { mInf.disCheck = value; }
    }

    public bool IsPre1000
    {
        get { return mInf.isPre1000; }
        set { mInf.isPre1000 = value; }
    }

    public bool PauseGame() { return mInf.PauseGame(); }
    public void PausePlayerAnimation() { mInf.PausePlayerAnimation(); }
    public void PauseBossAnimation() { mInf.PauseBossAnimation(); }
    public void ResumeBossAnimation() { mInf.ResumeBossAnimation(); }
    public void PlayTurnBackHeadAni() { mInf.PlayTurnBackHeadAni(); }
    public bool IsGameRunState() { return mInf.IsGameRunState(); }
    public void SaveGameStateAndPause() { mInf.SaveGameStateAndPause(); }
    public void ReverseGameState() { mInf.ReverseGameState(); }

    #region scenes
    public void GotoGameScene()
    {
        LoadScene("Game");
    }

    public void GotoBossOnlySceneScene()
    {
        LoadScene("BossGame");
    }

    public void GotoChaseOnlySceneScene()
    {
        LoadScene("ChaseGame");
    }

    /// <summary>
    /// Loads the menu; the callback runs once the menu's objects exist.
    /// </summary>
    public void GotoMenuScene(CallBack_Void onLoaded)
    {
        Application.LoadLevel("Menu");
        StartCoroutine(WaitForScene("Menu", onLoaded));
    }

    private void LoadScene(string scene)
    {
        UIManager.instance.ShowPanel("LoadGameScenePanel");
        Application.LoadLevel(scene);
    }

    private IEnumerator WaitForScene(string scene, CallBack_Void onLoaded)
    {
        yield return null;
        while (Application.loadedLevelName != scene)
        {
            yield return null;
        }
        if (onLoaded != null)
        {
            onLoaded();
        }
    }
    #endregion

    #region run HUD
    public void SetIsShowEnemy(bool show)
    {
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.SetEnemyShow(show);
        }
    }

    /// <summary>
    /// The rival's place for the HUD. A negative distance means the player has passed the rival:
    /// that wins the chase and counts one catch for the NPC levels.
    /// </summary>
    public void SetEnemyPosition(Vector3 position, int distance)
    {
        enemyPosition = position;
        enemyDistance = distance;
        if (distance < 0 && GameDataManager.getVali(G_DataType.NPC_FIGHT_RESULT) != 1)
        {
            GameDataManager.setVal(G_DataType.NPC_FIGHT_RESULT, 1);
            GameDataManager.addVal(G_DataType.NPCCOLLETION, 1);
        }
    }

    public void OnPlayerHurt(int hp)
    {
        UIManager.instance.CallPanelFunction("GameRunPanel", "Flush");
    }

    /// <summary>
    /// The water drops over the camera after a splash.
    /// </summary>
    public void ShowWaterView(float time)
    {
        CameraEffectPlane plane = (CameraEffectPlane)FindObjectOfType(typeof(CameraEffectPlane));
        if (plane != null && plane.WaterDroplet != null)
        {
            StartCoroutine(ShowFor(plane.WaterDroplet, time));
        }
    }

    /// <summary>
    /// The bright flash that covers the switch to the rainbow road.
    /// </summary>
    public void ShowBlankView(float time)
    {
        CameraEffectPlane plane = (CameraEffectPlane)FindObjectOfType(typeof(CameraEffectPlane));
        if (plane != null && plane.Spe != null)
        {
            StartCoroutine(ShowFor(plane.Spe, time));
        }
    }

    private IEnumerator ShowFor(GameObject view, float time)
    {
        view.SetActive(true);
        yield return new WaitForSeconds(time);
        if (view != null)
        {
            view.SetActive(false);
        }
    }

    /// <summary>
    /// A tap marker over a world point for the boss's tap window; slot 1 is right, 2 is left.
    /// </summary>
    public void CreateClickItem(Vector3 worldPosition, int slot, float time)
    {
        TapClickItem(slot);
        GameObject item = new GameObject("ClickItem" + slot);
        item.transform.parent = UIManager.instance.transform;
        item.transform.localPosition = Camera.main.WorldToScreenPoint(worldPosition);
        item.AddComponent<UISprite>().spriteName = "tap";
        Destroy(item, time);
    }

    public void TapClickItem(int slot)
    {
        Transform item = UIManager.instance.transform.Find("ClickItem" + slot);
        if (item != null)
        {
            Destroy(item.gameObject);
        }
    }

    public void ShowTestPetPanl()
    {
        UIManager.instance.ShowPanel("TestPetPanel");
    }

    /// <summary>
    /// What the run brought of an item, with the current role's bonus (coins only: the coin text of the role's level).
    /// </summary>
    public int GetPlayerSingleRoundCurrencyWithAdd(ItemID itemId)
    {
        int amount = itemId == ItemID.Item_jewel ? GameDataManager.getVali(G_DataType.CRYSTAL_NUM) : GameDataManager.getVali(G_DataType.DT_coin);
        return itemId == ItemID.Item_jewel ? amount : amount + Mathf.RoundToInt(amount * RoleManager.instance.PlayerCoinAdd());
    }
    #endregion

    #region roles and pets
    /// <summary>
    /// The role's level sets the player's health at the start of a run and after a revive.
    /// </summary>
    public int GetRoleLevel(int roleId)
    {
        Item role = ItemManager.instance.GetItem(roleId);
        return role != null ? role.Level : 1;
    }

    public int GetSelectedRoleId()
    {
        return GameDataManager.getVali(G_DataType.GameRoleID);
    }

    public void SelectRole(int roleId)
    {
        GameDataManager.setVal(G_DataType.GameRoleID, roleId);
    }

    public int GetRolesNum()
    {
        int num = 0;
        while (ItemManager.instance.GetItem(100 + num) != null)
        {
            num++;
        }
        return num;
    }

    public int GetOwnRoleNum(bool maxLevel)
    {
        int num = 0;
        int roles = GetRolesNum();
        for (int i = 0; i < roles; i++)
        {
            Item role = ItemManager.instance.GetItem(100 + i);
            if (role.Count > 0 && (!maxLevel || role.Level >= MaxRoleLevel))
            {
                num++;
            }
        }
        return num;
    }

    public int GetOwnPetNum(bool maxLevel)
    {
        int num = 0;
        PetManager pets = PetManager.SharedPetManager();
        for (int petId = 0; pets.GetPetAttribute(petId) != null; petId++)
        {
            Item pet = pets.GetPetItem(petId);
            if (pet.Count > 0 && (!maxLevel || pet.Level >= pets.GetPetAttribute(petId).m_Config.m_MaxLevel))
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Unlocking a role is a purchase; the role is given only when the payment succeeds.
    /// </summary>
    public void PayUnlockRole(int roleId)
    {
        PaymentManager.instance.StartBuyItem(-1, roleId, 1, delegate (bool ok, int chargeId, int num)
        {
            if (ok && ItemManager.instance.GetItem(roleId).Count <= 0)
            {
                ItemManager.instance.AddItem(roleId, 1);
            }
        });
    }

    /// <summary>
    /// Raising a role to its top level at once is a purchase; nothing changes unless it is paid.
    /// </summary>
    public void PayMaxLevelUpgradeRold(int roleId)
    {
        PaymentManager.instance.StartOneUpgrade(-1, roleId, delegate (bool ok, int chargeId, int num)
        {
            Item role = ItemManager.instance.GetItem(roleId);
            if (ok && role.Level < MaxRoleLevel)
            {
                ItemManager.instance.UpgradeItem(roleId, MaxRoleLevel - role.Level);
            }
        });
    }
    #endregion
}
