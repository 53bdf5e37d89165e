/*
 * Registers this checkpoint with the mission manager when the scene starts, passing its priority,
 * mission type, its own GameObject, the mission target object and the camera follow target.
 */
using UnityEngine;

public class MissionCheckPoint : MonoBehaviour
{
    public int priorityIndex;                   //the mission priority index,1,2,3 etc
    public MissionTypes missionType;
    public GameObject CamFollowObj;
    public GameObject missionObject;
    public int enemiesKills;

    // Use this for initialization
    void Start()
    {

        // Start runs once per object, so disabling and re-enabling the checkpoint does not
        // register it again.
        GameController.instance.RefClass.MissionManager.AddMissonItem(priorityIndex, missionType, this.gameObject, missionObject, CamFollowObj);

    }
    void OnEnable()
    {
        if (missionType.Equals(MissionTypes.CommandoFight) || missionType.Equals(MissionTypes.EleminateEnemy))
        {
        }
        else if (missionType.Equals(MissionTypes.TanksBattle))
        {
        }
        else
        {
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
