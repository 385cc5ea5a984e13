// Stand-in for the third-party waypoint mover (SWS): a path of waypoints, and a mover that walks
// it at a speed, invoking one event per waypoint reached.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5;
        public List<UnityEvent> events = new List<UnityEvent>();
        public int currentPoint;
        public bool moving;
        float _pausedUntil;

        void Start()
        {
            if (pathContainer != null) StartMove();
        }

        /// <summary>Starts at the first waypoint with one event per waypoint.</summary>
        public void SetPath(PathManager path)
        {
            pathContainer = path;
            events = new List<UnityEvent>();
            StartMove();
        }

        void StartMove()
        {
            while (events.Count < pathContainer.waypoints.Length) events.Add(new UnityEvent());
            transform.position = pathContainer.waypoints[0].position;
            currentPoint = 0;
            moving = pathContainer.waypoints.Length > 1;
            _pausedUntil = 0;
        }

        void Update()
        {
            if (!moving || Time.time < _pausedUntil) return;
            Vector3 target = pathContainer.waypoints[currentPoint + 1].position, to = target - transform.position;
            float step = speed * Time.deltaTime;
            if (to.magnitude > step) { transform.position += to.normalized * step; return; }
            transform.position = target;
            currentPoint++;
            moving = currentPoint < pathContainer.waypoints.Length - 1;
            events[currentPoint].Invoke();
        }

        public void Pause(float seconds) => _pausedUntil = Time.time + seconds;
        public void Resume() => _pausedUntil = 0;
        public void ChangeSpeed(float value) => speed = value;
    }
}
