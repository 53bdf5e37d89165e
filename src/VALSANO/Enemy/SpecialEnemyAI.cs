using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace VALSANO.Enemy
{
    /// <summary>
    /// The enemy the helicopter drops. A Commando hangs from ropeJumpPoint, slides down to the
    /// ground, lets go and then fights as a soldier; any other kind fights at once.
    /// </summary>
    public class SpecialEnemyAI : _EnemyAIController
    {
        [Header("-----------------ROPE-----------------")]
        public Transform ropeJumpPoint;
        public float ropeLength = 30f;
        public float slideSpeed = 5f;

        /// <summary>
        /// The helicopter sets type and ropeJumpPoint before activating the copy, so they are known
        /// here. While disabled, the soldier's Start (and its FSM) waits for the landing.
        /// </summary>
        void Awake()
        {
            if (type.Equals(Type.Commando) && ropeJumpPoint)
            {
                GetComponent<NavMeshAgent>().enabled = false;
                StartCoroutine(SlideDown());
                enabled = false;
            }
        }

        IEnumerator SlideDown()
        {
            // The ground is the first thing below the rope point, at most ropeLength down.
            float groundY = ropeJumpPoint.position.y - ropeLength;
            RaycastHit hit;
            if (Physics.Raycast(new Ray(ropeJumpPoint.position, Vector3.down), out hit, ropeLength))
            {
                groundY = hit.point.y;
            }

            // Slides relative to the rope point, so it hangs on while the helicopter moves.
            while (transform.position.y > groundY)
            {
                transform.position += Vector3.down * slideSpeed * Time.deltaTime;
                yield return null;
            }

            // Lets go of the rope and fights from here.
            transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
            transform.parent = null;
            GetComponent<NavMeshAgent>().enabled = true;
            enabled = true;
        }
    }
}
