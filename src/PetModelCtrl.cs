using UnityEngine;

/// <summary>
/// Dresses a pet's screen model: child(0) holds one dress per evolve level, "level1".."level5".
/// </summary>
public class PetModelCtrl : MonoBehaviour
{
    public const int MaxPetLevel = 5;

    public int petId;
    public GameObject[] petDress;

    /// <summary>
    /// The dress of the next form (the last form when there is none).
    /// </summary>
    public void ShowNextModel()
    {
        UpdatePetModel(true);
    }

    public void UpdatePetModel()
    {
        UpdatePetModel(false);
    }

    public void UpdatePetModel(bool showNext)
    {
        if (petDress == null || petDress.Length == 0 || petDress[0] == null)
        {
            petDress = new GameObject[MaxPetLevel];
            for (int i = 0; i < MaxPetLevel; i++)
            {
                petDress[i] = transform.GetChild(0).FindChild("level" + (i + 1)).gameObject;
            }
        }
        int evoLevel = PetManager.SharedPetManager().GetPetAttribute(petId).m_EvoLevel + (showNext ? 1 : 0);
        evoLevel = Mathf.Min(evoLevel, MaxPetLevel);
        for (int i = 0; i < petDress.Length; i++)
        {
            petDress[i].SetActive(i == evoLevel - 1);
        }
    }
}
