/*
 * The four facing directions, ordered South, East, North, West.
 */
namespace Sugar.WorldObjects.Items
{
    public enum Direction
    {
        South,
        East,
        North,
        West
    }
}
