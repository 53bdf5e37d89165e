/*
 * Records each mission checkpoint in missionItems and, in the same call, switches it on or off.
 * Only an item whose priorityIndex equals Globals.currentLevelNumber keeps its checkpoint and
 * mission object active. The check runs once per item as it is added, so later changes of the
 * level number don't affect items already added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the mission checkpoints; only the one of the level being played stays active, with its
/// mission object.
/// </summary>
public class MissionManager : MonoBehaviour
{
    [System.Serializable]
    public class MissionItem
    {
        public int priorityIndex;
        public MissionTypes missionType;
        public GameObject checkPoint;
        public GameObject missionObject;
        public GameObject camFollowObj;
    }

    public List<MissionItem> missionItems = new List<MissionItem>();

    public void AddMissonItem(int priorityIndex, MissionTypes missionType, GameObject checkPoint, GameObject missionObject, GameObject camFollowObj)
    {
        MissionItem item = new MissionItem();
        item.priorityIndex = priorityIndex;
        item.missionType = missionType;
        item.checkPoint = checkPoint;
        item.missionObject = missionObject;
        item.camFollowObj = camFollowObj;
        missionItems.Add(item);

        // For example, with currentLevelNumber = 2, the item with priorityIndex 2 stays active,
        // while items with 1 and 3 are hidden. missionObject may be null, but checkPoint is used
        // without a check.
        bool isCurrent = priorityIndex == Globals.currentLevelNumber;
        checkPoint.SetActive(isCurrent);
        if (missionObject)
        {
            missionObject.SetActive(isCurrent);
        }
    }
}
