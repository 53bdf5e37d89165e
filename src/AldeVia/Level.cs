/*
 * Holds the inspector-editable settings of one mission: its kind, title, objective, time limit,
 * reward, kill target, optional prefab and the scene objects to switch on or off. GameManager
 * picks a Level from its per-type arrays, reads it through the getters to fill the mission offer,
 * and calls EnableMission once the mission is accepted.
 */
using UnityEngine;

namespace AldeVia
{
    [System.Serializable]
    public class Level{

        public Level myLevel;
        public enum LevelType
        {
            Ultimate_Killing,
            Kill_Gangsters,
            Vehicle_Steeling_Roaming,
            Bike_Steeling_Roaming
        };

        public LevelType typeOfLevel;

        public bool activatePolice = false;
        /// <summary>
        /// Kills a Kill_Gangsters mission needs; GameManager copies it into totalTarget on
        /// acceptance, and with 0 the first gangster kill already meets it.
        /// </summary>
        public int target = 0;
        public GameObject MissionPrefab;

        #region CONSTRUCTORS
        public Level()
        {
            myLevel = this;
        }
        
        #endregion

        #region NAME AND DESCRIPTION

        public string titleOfLevel = "Level Title...";
        public string objectiveOfLevel = "Level Objective...";
        #endregion

        /// <summary>
        /// Seconds: a killing mission counts this down, a riding mission must ride this long in
        /// total, e.g. 120 shows as 00: 02: 00 in the offer.
        /// </summary>
        public float timeToComplete = 120f;
        public int rewardOfLevel = 10;
        public bool isEnableMission = false;
        public GameObject[] Actives;
        public GameObject[] Deactives;

        public GameObject getMissionPrefab()
        {
            return MissionPrefab;
        }

        public int getTotalTarget()
        {
            return target;
        }
        #region GETTERS
        public void setObjective(string obj)
        {
            objectiveOfLevel = obj;
        }
        public string getObjective()
        {
            return objectiveOfLevel;
        }
        public string getTitle()
        {
            return titleOfLevel;
        }
        
        public int getReward()
        {
            return rewardOfLevel;
        }
        public float getTime()
        {
            return timeToComplete;
        }

        /// <summary>
        /// Acts only when isEnableMission is set: every object in Actives is switched on first,
        /// then every object in Deactives off, so an object listed in both ends inactive.
        /// </summary>
        public void EnableMission()
        {
            if(isEnableMission)
            {
                for(int i = 0; i < Actives.Length; i++)
                {
                    Actives[i].SetActive(true);
                }

                for(int i = 0; i < Deactives.Length; i++)
                {
                    Deactives[i].SetActive(false);
                }
            }
        }
        #endregion
    }
}
