using UnityEngine;

namespace Sugar.WorldObjects.Navigation
{
    /// <summary>
    /// One leg of a path: the point to reach and whether it is walked to or crossed by teleport (through a door).
    /// </summary>
    public class Waypoint
    {
        public Waypoint(Vector3 target, WaypointType type)
        {
            Target = target;
            Type = type;
        }

        public Vector3 Target { get; private set; }

        public WaypointType Type { get; private set; }
    }
}
