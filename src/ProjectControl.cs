/*
 * Survives scene loads and, on Start, installs the rowing implementations of the UI interface and
 * pet info.
 */
using UnityEngine;

public class ProjectControl : MonoBehaviour {
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);

		Debug.Log("ProjectCtrl Start.");
		LTUIInterface.instance.SetUIInterface( new RowingUIGameInterface());
		PetManager.SharedPetManager().mPetInf = new RowingPetInfImpl();
	}
}
