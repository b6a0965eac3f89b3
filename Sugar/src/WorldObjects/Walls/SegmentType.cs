/*
 * Kinds of wall segment: door, extension, shared door, shared wall and solid.
 */
namespace Sugar.WorldObjects.Walls
{
    public enum SegmentType
    {
        Door,
        Extension,
        SharedDoor,
        SharedWall,
        Solid
    }
}
