/*
 * Marks a mission start area. When a collider tagged Player enters this trigger, the game
 * manager's start method for the chosen level type is called with this point. When the player
 * leaves the trigger, the mission status is cleared.
 */
using UnityEngine;

public class MissionPoint : MonoBehaviour
{
    public enum LevelType{
        Ultimate_Killing,
        Kill_Gangsters,
        Vehicle_Steeling_Roaming,
        Bike_Steeling_Roaming
    }
    public LevelType typeOfLevel;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    void OnTriggerEnter(Collider Coll){
        if(Coll.tag == "Player"){
            if(typeOfLevel == LevelType.Bike_Steeling_Roaming){
                GameManager.Instance._startBike_Roaming(this);
            }
            else if(typeOfLevel == LevelType.Vehicle_Steeling_Roaming){
                GameManager.Instance._startVehicle_Roaming(this);
            }
            else if(typeOfLevel == LevelType.Kill_Gangsters){
                GameManager.Instance._startGangsterKills(this);
            }
            else if(typeOfLevel == LevelType.Ultimate_Killing){
                GameManager.Instance._startUltimateKills(this);
            }
        }
    }
    void OnTriggerExit(Collider Coll){
        if(Coll.tag == "Player"){
            // Exiting sets the status to false for every level type, whichever start method was
            // called on entry.
            GameManager.Instance.setMissionStatus(false);
        }
    }
}
