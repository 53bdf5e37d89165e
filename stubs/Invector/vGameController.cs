// Stand-in for Invector's vGameController: brings a dead player back at the spawn point.
using UnityEngine;

namespace Invector
{
    public class vGameController : MonoBehaviour
    {
        public Transform spawnPoint;

        public void RecoverPlayer(GameObject player)
        {
            Transform at = spawnPoint ? spawnPoint : transform;
            player.transform.position = at.position;
            player.transform.rotation = at.rotation;
            player.SetActive(true);
        }
    }
}
