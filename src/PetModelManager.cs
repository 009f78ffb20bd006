using UnityEngine;

/// <summary>
/// Makes pet and egg models from Resources/Pets: run models Pet_N, screen models PetUI_N, eggs Egg_N and
/// SuperEgg_N (N = id + 1).
/// </summary>
public class PetModelManager
{
    private static PetModelManager instance;

    /// <summary>
    /// The run model of each pet by pet id; null when the pet's model is not there.
    /// </summary>
    public GameObject[] m_PetModels;

    public static PetModelManager SharedPetModelManager()
    {
        if (instance == null)
        {
            instance = new PetModelManager();
        }
        return instance;
    }

    private PetModelManager()
    {
        m_PetModels = new GameObject[PetManager.SharedPetManager().m_PetAttributeArr.Length];
        for (int i = 0; i < m_PetModels.Length; i++)
        {
            m_PetModels[i] = Resources.Load("Pets/Pet_" + (i + 1), typeof(GameObject)) as GameObject;
        }
    }

    /// <summary>
    /// A new screen model of the pet, dressed for its evolve level and playing its idle.
    /// </summary>
    public GameObject GetUIPetModel(int petId)
    {
        GameObject model = (GameObject)Object.Instantiate(Resources.Load("Pets/PetUI_" + (petId + 1), typeof(GameObject)));
        PetModelCtrl ctrl = model.GetComponent<PetModelCtrl>();
        ctrl.petId = petId;
        ctrl.UpdatePetModel();
        model.GetComponent<PetAnimsCtrl>().Init();
        return model;
    }

    public GameObject GetPetEggModel(int index)
    {
        return (GameObject)Object.Instantiate(Resources.Load("Pets/Egg_" + (index + 1), typeof(GameObject)));
    }

    public GameObject GetSuperPetEggModel(int index)
    {
        return (GameObject)Object.Instantiate(Resources.Load("Pets/SuperEgg_" + (index + 1), typeof(GameObject)));
    }

    /// <summary>
    /// A new run model of the pet with its PetModelController fitted; null when the model is not there.
    /// </summary>
    public GameObject GetPetModel(int petId, ModelType type)
    {
        if (m_PetModels[petId] == null)
        {
            return null;
        }
        GameObject pet = (GameObject)Object.Instantiate(m_PetModels[petId]);
        PetModelController ctrl = pet.AddComponent<PetModelController>();
        ctrl.setPetId(petId);
        ctrl.AutoFit();
        return pet;
    }
}
