/*
 * Runs an intro cutscene that ends by handing control to gameplay. StartCG spawns a prop parented
 * to the player and a temporary enemy, then calls OverCG at once. OverCG jumps to the gameplay
 * camera, switches the HumansAnims and EnemyFollow to Game state, starts GameControl and disables
 * this component. The cameraOpen coroutine switches to one camera after a delay and, for camera 1,
 * plays a short slow motion before starting the game. While the component is enabled, Update
 * advances a timer, plays a shark sound when the enemy's Start clip is 80% done, and skips the
 * cutscene on E.
 */
using UnityEngine;
using System.Collections;

public class CGAnimation : MonoBehaviour
{
    public ShipsControl shipsControl;
    public RowingBoatControl rowing_BoatControl;
    public GameControl rowing_Control;

    public Transform Boat;
    public GameObject Player;
    public GameObject PlayerProp;
    public GameObject EnemyTemp;
    public GameObject EnemyTempPos;
    public GameObject EnemyMian;

    public float time;

    public RoadLine FirstPlace_RoadLine;

    private bool CGover;
    private Vector3 TargetPos;
    private Vector3 normalDirection;
    private float dis;
    private Quaternion RotTemp;

    public int ScenePoint;

    public Camera[] Cameras;
    public Transform MianCameraPos;
    public Transform SkyBoxCamera;

    [System.Serializable]
    public class allScriptState
    {
        public Healthy healthy;
        public HumansAnims[] humansAnims;
        public EnemyFollow enemyFollow;
        public CameraFollowSc cameraFollow;
    }

    public allScriptState AllScriptState;

    private bool checkShark = false;
    private float speed_Move = 15;
    public float MinDis = 1;

    public void StartCG()
    {
        checkShark = true;
        Player = shipsControl.Player;
        // Instantiate overwrites the field with the spawned copy, so the prefab reference is gone
        // after this call and a second call would clone the copy.
        PlayerProp = (GameObject)Instantiate(PlayerProp, Player.transform.position, Player.transform.rotation);
        EnemyTemp = (GameObject)Instantiate(EnemyTemp, EnemyTempPos.transform.position, EnemyTempPos.transform.rotation);
        if (PlayerProp)
            PlayerProp.transform.parent = Player.transform;
        speed_Move = rowing_BoatControl.Speed_Move;
        OverCG();
    }

    private void CheckSharkAnim()
    {
        // checkShark latches the sound to a single play per StartCG.
        if (checkShark && EnemyTemp.animation.IsPlaying("Start") && EnemyTemp.animation["Start"].normalizedTime >= 0.8f)
        {
            checkShark = false;
            if (MusicManager.instance != null)
                MusicManager.instance.PlaySharkOutoffWater();
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        CheckSharkAnim();
        if (!CGover)
            CameraAnim();
        if (Input.GetKeyDown(KeyCode.E))
            OverCG();
    }

    private IEnumerator cameraOpen(float t, int id)
    {
        yield return new WaitForSeconds(t);
        for (int i = 0; i < Cameras.Length; i++)
            Cameras[i].enabled = false;
        Cameras[id].enabled = true;
        if (id == 1)
        {
            yield return new WaitForSeconds(0.2f);
            // WaitForSeconds uses scaled time, so at timeScale 0.2 the following 0.4 s wait lasts
            // about 2 real seconds.
            Time.timeScale = 0.2f;
            yield return new WaitForSeconds(0.4f);
            Time.timeScale = 1;
            if (PlayerProp.gameObject != null)
                Destroy(PlayerProp.gameObject);
            BejinGame();
        }
        if (id == 2)
        {
            // Starts the coroutine by name on the shared CameraFollowSc instance.
            CameraFollowSc.self.StartCoroutine("EnemyClose");
            yield return new WaitForSeconds(3);
        }
        if (SkyBoxCamera)
            SkyBoxSet();
    }

    private void CameraAnim()
    {
        // From time 10 on, camera 2 glides toward MianCameraPos with a factor that grows with time
        // past 10, e.g. at time 10.5 and 0.02 s frames it is 0.02 × 0.5 × 4 = 0.04.
        if (Cameras[2].enabled && time >= 10)
            Cameras[2].transform.position = Vector3.Lerp(Cameras[2].transform.position, MianCameraPos.position, Time.deltaTime * (time - 10) * 4);
    }

    private void SkyBoxSet()
    {
        for (int i = 0; i < Cameras.Length; i++)
        {
            if (Cameras[i].enabled && SkyBoxCamera)
            {
                // If several cameras are enabled, the sky camera ends up parented to the last one
                // in the array.
                SkyBoxCamera.parent = Cameras[i].transform;
                SkyBoxCamera.localPosition = Vector3.zero;
                SkyBoxCamera.localRotation = Quaternion.identity;
            }
        }
    }

    private void BejinGame()
    {
        foreach (HumansAnims humansAnim in AllScriptState.humansAnims)
        {
            if (humansAnim != null)
                humansAnim.HumansState = humansState.Game;
        }
        AllScriptState.enemyFollow.EnemyState = humansState.Game;
        // Delayed by one second rather than removed at once.
        Destroy(EnemyTemp, 1);
        GameControl.instance.StartGame();
    }

    public void OverCG()
    {
        time = 8;
        Time.timeScale = 1;
        BejinGame();
        // Cancels any pending cameraOpen, so it cannot later switch cameras or call BejinGame
        // again.
        StopAllCoroutines();
        Cameras[0].enabled = false;
        Cameras[1].enabled = false;
        Cameras[2].enabled = true;
        if (PlayerProp.gameObject != null)
            Destroy(PlayerProp.gameObject);
        System.GC.Collect();
        if (SkyBoxCamera)
            SkyBoxSet();
        // Disabling stops Update, so the timer, shark check and skip key no longer run.
        enabled = false;
        Debug.Log("跳过CG");
    }
}
