/*
 * Builds and swaps the rider, pet and driver models under their container objects. Init stores a
 * one-shot callback and builds the player and pet from GameDataManager's saved indices. Update
 * rebuilds either model whenever its id is set to a non-negative value other than the one last
 * built. startRide moves the player container onto a driver bone and raises the pet; endRide puts
 * both back. Awake publishes the most recently awoken instance as the static instance.
 */
using UnityEngine;

public class ShipsControl : MonoBehaviour 
{

	public int HealthyValue = 1;
	
	public int PlayerID;
	
	public GameObject Player;
	
	[HideInInspector]
	public GameObject Boat;
	
	[HideInInspector]
	public BoatPoses PlayersTemp;
	
	public PlayerModelController playerModelCtrl;//主角模型控制脚本
	public GameObject PlayerContainer;//主角模型挂点
	
	[HideInInspector]
	public GameObject Pet = null;//宠物模型
	public GameObject PetContainer = null;//宠物模型挂点
	public PetModelController petModelCtrl;//宠物模型控制脚本
	
	[HideInInspector]
	public GameObject Driver = null;//车夫
	public GameObject DriverContainer = null;//车夫挂点
	public DriverModelController driverModelCtrl;
	
	
	public bool isHavePet = false;
	
	public bool isDriver = false;
	
	
	public Healthy healthy;
	
	private int _playerId;//只是用来判断当前角色是否需要更换
	private int _petId;//只是用来判断当前角色是否需要更换
	public int playerId = -1;
	public int petId = -1;
	public delegate void OnPlayerInitCallback();
	/// <summary>
	/// Invoked once, after the next player build, and then cleared.
	/// </summary>
	private OnPlayerInitCallback onPlayerInitCallback;

	/// <summary>
	/// Holds the player container's original parent and the pet container's offset, so that endRide
	/// can restore them.
	/// </summary>
	private Transform tempPlayerParent = null;
	private Vector3 tempPetConPos = Vector3.zero;
	
	public static ShipsControl instance;
	public void Init(OnPlayerInitCallback _callback)
	{
		onPlayerInitCallback = _callback;
		initShips();
		// Runs after createPlayer has filled healthy.renders.
		healthy.Init();
	}
	
	void Awake()
	{
		instance = this;
	}
	/// <summary>
	/// 初始化船,主角和宠物
	/// </summary>
	public void initShips()
	{
		playerId = GameDataManager.getCurrentRoleIndex();//通过id得到头像模型跑在路线的主角模型
		Debug.Log("PlayerId:"+playerId+"__GameDataManager.getVali(G_DataType.Role_Id):" + GameDataManager.getVali(G_DataType.Role_Id));
		petId = GameDataManager.getCurrentPetIndex();//通过id (GameDataManager.getVali(G_DataType.Pet_Id))得到主角跑动的宠物模型
		Debug.Log("petId:" + petId);
		createPlayer();
		createPet();
	}
	/// <summary>
	/// Upgrades the role in game.升级角色时需要更换模型
	/// </summary>
	public void UpgradeRoleInGame()
	{
		// Re-reads both ids and rebuilds both models before re-equipping the board.
		initShips();
		
		playerModelCtrl.createSkateBoard(RiderManager.getInstance().getUsedRiderID());
		playerModelCtrl.hideWaterParticle();
	}
	

	/// <summary>
	/// 创建主角
	/// </summary>
	private void createPlayer()
	{
		// Recording the built id first keeps Update from rebuilding the same model again.
		_playerId = playerId;
		if(Boat != null)
		{
			Destroy(Boat);
			Boat = null;
		}
		
		// Prefab names are 1-based: playerId 0 loads "Players/Player_1".
		Boat = Instantiate(Resources.Load("Players/Player_" + (playerId+1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
		Boat.transform.parent = PlayerContainer.transform;
		Boat.transform.localPosition = Vector3.zero;
		Boat.transform.localRotation = Quaternion.identity;
		Boat.transform.localScale = Vector3.one;
		playerModelCtrl = Boat.GetComponent<PlayerModelController> ();
		if(playerModelCtrl != null)
			playerModelCtrl.init(PlayerControl.Instance,false);
		
		// Collects every skinned renderer under this object, including the new model.
		healthy.renders = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		Resources.UnloadUnusedAssets();
		
		if(onPlayerInitCallback != null)
			onPlayerInitCallback();
		// Cleared so that later rebuilds, such as those from Update or UpgradeRoleInGame, do not
		// call it again.
		onPlayerInitCallback = null;
	}
	
	/// <summary>
	/// 创建宠物
	/// </summary>
	public void createPet()
	{
		_petId = petId;
		isHavePet = false;
		// A negative id means no pet. The method returns before touching Pet or Pet_State.
		if(petId < 0)
			return;
		if(Pet != null)
		{
			Destroy(Pet);
			Pet = null;
		}
		if(PetModelManager.SharedPetModelManager() != null)
			Pet = PetModelManager.SharedPetModelManager().GetPetModel(petId,ModelType.TYPE_SKELETON);
		
		if(Pet)
		{
			Pet.transform.parent = PetContainer.transform;
			Pet.transform.localPosition = Vector3.zero;
			Pet.transform.localRotation = Quaternion.identity;
			Pet.transform.localScale = Vector3.one;
			petModelCtrl = Pet.GetComponent<PetModelController>();
			if(petModelCtrl != null)
			{
				petModelCtrl.init(PlayerControl.Instance);
				petModelCtrl.playPetRollAroundPlayer();
			}
			Resources.UnloadUnusedAssets();
			
			isHavePet = true;
			
			// Pet_State records the loaded pet id, or -1 when no model could be obtained.
			GameDataManager.setVal(G_DataType.Pet_State, petId);
		}else{
			GameDataManager.setVal(G_DataType.Pet_State, -1);
		}

	}
	
	
	private void Update()
	{
		// A negative id never triggers a rebuild.
		if(_playerId != playerId && playerId >= 0)
			createPlayer();
		if(_petId != petId && petId >= 0)
			createPet();
	}
	
	/// <summary>
	/// 开始骑车
	/// </summary>
	public void startRide()
	{
		// Saving the pet offset only on the first ride keeps repeated startRide calls from adding
		// Vector3.up more than once.
		bool wasDriver = isDriver;
		isDriver = true;
		// A fixed index, so the prefab loaded is always "Driver/Driver_10".
		int playerIndex = 10;
		if(Driver != null)
		{
			Destroy(Driver);
			Driver = null;
		}
		Driver = Instantiate(Resources.Load("Driver/Driver_" + (playerIndex),typeof(GameObject))) as GameObject;
		Driver.transform.parent = DriverContainer.transform;
		Driver.transform.localPosition = Vector3.zero;
		Driver.transform.localRotation = Quaternion.identity;
		Driver.transform.localScale = Vector3.one;
		driverModelCtrl = Driver.GetComponent<DriverModelController>();
		if(driverModelCtrl != null)
		{
			driverModelCtrl.init(PlayerControl.Instance);
			
			// The original parent is captured only once, so a nested ride cannot overwrite it with
			// the bone.
			if(tempPlayerParent == null)tempPlayerParent = PlayerContainer.transform.parent;
			PlayerContainer.transform.parent = driverModelCtrl.playerDriverBoneTrans;//播放主角挂载在骑车的骨骼上
			PlayerContainer.transform.localPosition = Vector3.zero;
			
			if(!wasDriver)tempPetConPos = PetContainer.transform.localPosition;
			PetContainer.transform.localPosition = tempPetConPos + Vector3.up;

            playerModelCtrl.startDriver();
		}
		Resources.UnloadUnusedAssets();
	}
	
	public void endRide()
	{
		// Does nothing unless a ride is active, which keeps the saved parent and offset from being
		// applied twice.
		if(!isDriver){
			return;
		}
		isDriver = false;
		PlayerContainer.transform.parent = tempPlayerParent;
		PlayerContainer.transform.localPosition = Vector3.zero;
		PlayerContainer.transform.localEulerAngles = Vector3.zero;
		PlayerContainer.transform.localScale = Vector3.one;	
        playerModelCtrl.endDriver();

		PetContainer.transform.localPosition = tempPetConPos;
		if(Driver != null)
		{
			Destroy(Driver);
			Driver = null;
		}
        driverModelCtrl = null;
	}
}
