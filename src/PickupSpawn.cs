/*
 * A pooled collectible that is collected either by direct trigger contact or by a magnet flight
 * into the player. NormalMove polls each frame until the character is magnetised and within 10
 * units. MagnetMove then flies the item toward a point half a unit above the target. Both paths
 * end in OnContackPlayer, which grants the reward for spawnID and the pickupDatas entries, plays
 * feedback and returns the object to the pool. OnEnable resets the flags so a reused object can be
 * collected again.
 */
using UnityEngine;

public class PickupSpawn : SpawnBase {

    Transform Self;
    Character character;
    float speed = 10.0f;
    Transform playerTransform;
    /// <summary>
    /// Set once collected, so the trigger cannot grant the reward a second time.
    /// </summary>
    bool HasHit;
    float distance;
    public PickupData[] pickupDatas;

    float velocity;

    float time;

    Vector3 moveDirect;
    bool startMagnet = false;
    /// <summary>
    /// Allows at most one magnet capture per enable; it is cleared when the flight starts or when
    /// the item is collected.
    /// </summary>
    bool canBeMagnet;
    void Awake()
    {
        Self = transform;
    }

    void OnEnable()
    {

        canBeMagnet = true;

        startMagnet = false;
        HasHit = false;
        character = PlayerControl.Instance.character;
        speed = 10;
        velocity = 0;
        
    }

    /// <summary>
    /// Re-enables the collider and Update, which OnContackPlayer and DestroySelf switch off;
    /// PickupSpawnGroup calls it after taking the object from the pool.
    /// </summary>
    public void Init()
    {
        this.collider.enabled = true;
        this.enabled = true;
    }

    void Update()
    {
        if (startMagnet)
        {
            MagnetMove();
        }
        else
        {
            NormalMove();
        }
    }

    void NormalMove()
    {
        if (character == null) character = PlayerControl.Instance.character;


        if (character.isMagnet && canBeMagnet)
        {
            // The magnet target is chosen once per magnet period: the pet model when the ship has
            // a pet and the pet is the skill launcher, otherwise the player. It is cleared when
            // the magnet ends, so the next period chooses again.
            if (playerTransform == null)
            {

                if (PlayerControl.Instance.character.skillCtrl.shipContrl.isHavePet && PlayerControl.Instance.character.skillCtrl.skillLauncher == SkillLauncher.PET)
                {
                    playerTransform = PlayerControl.Instance.character.skillCtrl.shipContrl.petModelCtrl.transform;
                }
                else
                    playerTransform = PlayerControl.Instance.transform;
            }

            if (Vector3.Distance(transform.position, playerTransform.position) < 10)
            {
                startMagnet = true;
                canBeMagnet = false;
                // With the collider off, the trigger cannot fire during the flight; collection is
                // then driven only by the distance check in MagnetMove.
                collider.enabled = false;

                speed = PlayerControl.Instance.characterState.speed * 0.4f;
                distance = Vector3.Distance(transform.position, playerTransform.position);
                speed = 60;
                // The direction is fixed at capture. MagnetMove places the item on this line,
                // measured back from the moving target, so the item follows the player while
                // closing in.
                moveDirect = (playerTransform.position + Vector3.up * 0.5f - this.transform.position).normalized;
            }

        }
        else
            playerTransform = null;
    }

    void MagnetMove()
    {
        // Speed starts at 60 and eases toward 250 with a 0.5 s smooth time. For example, an item
        // captured 10 units away reaches the 1-unit threshold in under 0.15 s, since speed only
        // rises from 60.
        speed = Mathf.SmoothDamp(speed, 250, ref velocity, 0.5f);
        distance -= Time.deltaTime * speed;
        this.transform.position = playerTransform.position + Vector3.up * 0.5f - moveDirect * distance;

        if (distance < 1.0f)
        {
            OnContackPlayer();
        }
    }

    void OnTriggerEnter(Collider player)
    {
        if (player.CompareTag("Player") && !HasHit)
        {
            playerTransform = player.transform;

            OnContackPlayer();
        }
    }

    void OnContackPlayer()
    {
        collider.enabled = false;
        startMagnet = false;
        canBeMagnet = false;


        HasHit = true;
        if (MusicManager.instance != null)
            MusicManager.instance.PlayCoin();

       
        AddPickupData();

        DestroySelf();
    }

    void AddPickupData()
    {
        // nIndex is the first pickupDatas entry the loop below grants. Cases 2–4 set it to 1
        // because their entry 0 goes to the UI animation string instead.
        int nIndex = 0;

        {
            switch (spawnID)
            {
                case 2://红色冰杆
                    //播放动画 并在动画播放后 添加冰杆
                    nIndex = 1;
                    // The payload is id_type_num: spawnID 2 with an entry 0 of type value 3 and
                    // num 50 sends "2_3_50". Case 4 sends 1 as its id, not 4.
                    UIManager.instance.CallPanelFunction("GameRunPanel", "PlayBingGanAni", 2 + "_" + (int)pickupDatas[0].type + "_" + pickupDatas[0].num);
                    UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
                    break;
                case 3://白色冰杆
                    nIndex = 1;
                    UIManager.instance.CallPanelFunction("GameRunPanel", "PlayBingGanAni", 3 + "_" + (int)pickupDatas[0].type + "_" + pickupDatas[0].num);
                    UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
                    break;
                case 4://金色冰杆
                    nIndex = 1;
                    UIManager.instance.CallPanelFunction("GameRunPanel", "PlayBingGanAni", 1 + "_" + (int)pickupDatas[0].type + "_" + pickupDatas[0].num);
                    UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
                    break;
                case 5://宝箱
                    UIManager.instance.CallPanelFunction("GameRunPanel", "PlayBoxAni");
                    break;
                case 6:
					// Cases 6–9 add one card for IDs 201–204 and pass 1–4 to the UI animation.
					// They grant no pickupDatas entries, because the loop below skips those spawn
					// IDs.
					if (null != GameRunUI.instance) {
						GameRunUI.instance.addCardNumByID(201, 1);
						GameRunUI.instance.updateCardNumByID(ItemID.ToyMemberCard);
					}

					UIManager.instance.CallPanelFunction("GameRunPanel", "playToycardAni", 1);
					UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowOnlyStarParticle", gameObject, SendMessageOptions.DontRequireReceiver);

                    break;
                case 7:
					if (null != GameRunUI.instance) {
						GameRunUI.instance.addCardNumByID(202, 1);
						GameRunUI.instance.updateCardNumByID(ItemID.ToyMemberCard2);
					}

					UIManager.instance.CallPanelFunction("GameRunPanel", "playToycardAni", 2);
					UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowOnlyStarParticle", gameObject, SendMessageOptions.DontRequireReceiver);

                    break;
                case 8:
					if (null != GameRunUI.instance) {
						GameRunUI.instance.addCardNumByID(203, 1);
						GameRunUI.instance.updateCardNumByID(ItemID.ToyMemberCard3);
					}

					UIManager.instance.CallPanelFunction("GameRunPanel", "playToycardAni", 3);
					UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowOnlyStarParticle", gameObject, SendMessageOptions.DontRequireReceiver);

                    break;
                case 9:
					if (null != GameRunUI.instance) {
						GameRunUI.instance.addCardNumByID(204, 1);
						GameRunUI.instance.updateCardNumByID(ItemID.ToyMemberCard4);
					}

					UIManager.instance.CallPanelFunction("GameRunPanel", "playToycardAni", 4);
					UIManager.instance.GetPanel("GameRunPanel").SendMessage("ShowOnlyStarParticle", gameObject, SendMessageOptions.DontRequireReceiver);

                    break;
            }

        }

        for (int i = nIndex; i < pickupDatas.Length; i++)
        {
            if (6 == spawnID || 7 == spawnID || 8 == spawnID || 9 == spawnID)
            {
                continue;
            }

            GameDataManager.addVal(pickupDatas[i].type, pickupDatas[i].num);
            if (pickupDatas[i].type == PickUpType.memberScore)
            {
                // memberScore entries also raise the run score, on top of the value added through
                // GameDataManager.
                DynamicData.RunScore += pickupDatas[i].num;
            }

        }
		// In level mode, one progress step is counted when this spawnID is the level's pickup
		// target, whichever case ran above.
		if(GameControl.instance.isLevelMode){
			if(LevelModelManager.Instance.CompareTarget(LevelType.PickupType,spawnID)){
				LevelModelManager.Instance.AddLevelTargetProgress(1);
			}
		}

    }

    void DestroySelf()
    {
        playerTransform = null;
        this.enabled = false;
        // The object goes back to the pool instead of being destroyed, which is why OnEnable and
        // Init reset its state.
        SpawnManager.Instance.PutbackSpawnObject(this.gameObject);
    }

}

/// <summary>
/// One reward granted on collection: num is added to the value selected by type.
/// </summary>
[System.Serializable]
public class PickupData
{
    public PickUpType type = PickUpType.memberScore;
    public int num = 0;
}
