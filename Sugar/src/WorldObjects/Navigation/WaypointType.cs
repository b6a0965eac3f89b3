/*
 * Kinds of waypoint: a normal move or a teleport.
 */
namespace Sugar.WorldObjects.Navigation
{
    public enum WaypointType
    {
        Move,
        Teleport
    }
}
