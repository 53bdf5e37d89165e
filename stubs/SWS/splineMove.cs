// Stand-in for Simple Waypoint System's splineMove: moves its object along a PathManager's waypoints
// (straight lines) at speed, invoking each reached waypoint's event.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5;
        // events[i] is invoked on reaching waypoint i (the scene fills it).
        public List<UnityEvent> events = new List<UnityEvent>();
        // The waypoint last reached.
        public int currentPoint;

        bool moving;
        float pauseLeft;

        // Starts at the first waypoint and heads for the next ones.
        public void StartMove()
        {
            if (pathContainer == null || pathContainer.waypoints.Length == 0) return;
            moving = true;
            pauseLeft = 0;
            transform.position = pathContainer.waypoints[0].position;
            Reach(0);
        }

        public void Stop()
        {
            moving = false;
        }

        // Holds the object where it is for that many seconds.
        public void Pause(float seconds)
        {
            pauseLeft = seconds;
        }

        void Update()
        {
            if (pauseLeft > 0) { pauseLeft -= Time.deltaTime; return; }
            float step = speed * Time.deltaTime;
            while (moving && pauseLeft <= 0 && step > 0)
            {
                Vector3 target = pathContainer.waypoints[currentPoint + 1].position;
                Vector3 to = target - transform.position;
                float dist = to.magnitude;
                if (dist > step) { transform.position += to / dist * step; return; }
                transform.position = target;
                step -= dist;
                Reach(currentPoint + 1);
            }
        }

        void Reach(int index)
        {
            currentPoint = index;
            if (index == pathContainer.waypoints.Length - 1) moving = false;
            if (index < events.Count && events[index] != null) events[index].Invoke();
        }
    }
}
