using UnityEngine;

/// <summary>
/// The menu scene's object "Start": the boat with the chosen role and the pet on board, and the menu camera, which
/// moves between the title view, the role view and the pet view. At the first start it zooms in and opens the role
/// screen; after Return it zooms out and a tap zooms in again.
/// </summary>
public class StartSceneCtrl : MonoBehaviour
{
    public Transform roleContainer;
    public Transform petContainer;
    public Transform mainView;
    public Transform roleView;
    public Transform petView;
    public float moveTime = 1f;

    private Transform cam;
    private GameObject roleModel;
    private GameObject petModel;
    private int shownRole = -1;
    private int shownPet = -1;
    private bool zoomedIn;
    private bool moving;
    private float moveFactor;
    private Vector3 fromPos;
    private Quaternion fromRot;
    private Transform target;
    private CallBack_Void onArrive;

    private Transform Cam
    {
        get
        {
            if (cam == null)
            {
                cam = Camera.main.transform;
            }
            return cam;
        }
    }

    void Start()
    {
        MusicManager.instance.PlayMenuBGM();
        UpdateBoatAndRoles(GameDataManager.getCurrentRoleIndex());
        // After a run BackZoomIn may have come first; then the role screen is opened by whoever sent it.
        if (!zoomedIn)
        {
            Cam.position = mainView.position;
            Cam.rotation = mainView.rotation;
            ZoomIn();
        }
    }

    void Update()
    {
        if (moving)
        {
            moveFactor = Mathf.Min(1f, moveFactor + Time.deltaTime / moveTime);
            Cam.position = Vector3.Lerp(fromPos, target.position, moveFactor);
            Cam.rotation = Quaternion.Slerp(fromRot, target.rotation, moveFactor);
            if (moveFactor >= 1f)
            {
                moving = false;
                CallBack_Void arrived = onArrive;
                onArrive = null;
                if (arrived != null)
                {
                    arrived();
                }
            }
        }
        else if (!zoomedIn && Input.GetMouseButtonDown(0) && UIManager.instance.GetTopPanel() == null)
        {
            ZoomIn();
        }
    }

    private void MoveTo(Transform view, CallBack_Void arrived)
    {
        fromPos = Cam.position;
        fromRot = Cam.rotation;
        target = view;
        moveFactor = 0f;
        moving = true;
        onArrive = arrived;
    }

    private void ZoomIn()
    {
        zoomedIn = true;
        MoveTo(roleView, ShowRoles);
    }

    private void ShowRoles()
    {
        RolesUI.Show();
    }

    /// <summary>
    /// Back to the title view (the role screen has closed).
    /// </summary>
    void ZoomOut()
    {
        zoomedIn = false;
        MoveTo(mainView, null);
    }

    /// <summary>
    /// Back from a run: to the role view; the sender opens the role screen.
    /// </summary>
    void BackZoomIn()
    {
        zoomedIn = true;
        MoveTo(roleView, null);
    }

    void LookOnPet()
    {
        MoveTo(petView, null);
    }

    void LookXiaoxinFromPet()
    {
        RefreshPet();
        MoveTo(roleView, null);
    }

    void LookXiaoxinFromRide()
    {
        SetPetValid(true);
        MoveTo(roleView, null);
    }

    /// <summary>
    /// Puts the model of role roleIndex0 (0 = role item 100) on the boat, and the pet on board beside it.
    /// </summary>
    public void UpdateBoatAndRoles(int roleIndex0)
    {
        if (roleIndex0 != shownRole || roleModel == null)
        {
            Destroy(roleModel);
            roleModel = (GameObject)Instantiate(Resources.Load("Players/Player_" + (roleIndex0 + 1), typeof(GameObject)));
            Place(roleModel, roleContainer);
            shownRole = roleIndex0;
        }
        RefreshPet();
    }

    public void SetPetValid(bool state)
    {
        petContainer.gameObject.SetActive(state);
        if (state)
        {
            RefreshPet();
        }
    }

    // The model of the pet on board (-1 = none), made again when that pet has changed.
    private void RefreshPet()
    {
        int petId = PetManager.SharedPetManager().m_OnBoatPetId;
        petId = petId > 100 ? petId - 100 : petId;
        if (petId == shownPet && (petId < 0 || petModel != null))
        {
            return;
        }
        Destroy(petModel);
        petModel = petId < 0 ? null : PetModelManager.SharedPetModelManager().GetUIPetModel(petId);
        if (petModel != null)
        {
            Place(petModel, petContainer);
        }
        shownPet = petId;
    }

    private static void Place(GameObject model, Transform parent)
    {
        model.transform.parent = parent;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
    }
}
