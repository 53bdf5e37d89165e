using UnityEngine;

/// <summary>
/// Brings the scene's police vehicles into play and sends them off again.
/// </summary>
public class CreateAI : MonoBehaviour
{
    public GameObject[] policeVehicles;                 //inactive in the scene until called

    public void ActivatePoliceVehicle(int index)
    {
        if (index < policeVehicles.Length)
        {
            policeVehicles[index].SetActive(true);
        }
    }

    public void DeactivatePolice()
    {
        foreach (GameObject police in policeVehicles)
        {
            police.SetActive(false);
        }
    }
}
