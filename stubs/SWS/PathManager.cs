// Stand-in for Simple Waypoint System's PathManager: a path given as a list of waypoint transforms.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }
}
