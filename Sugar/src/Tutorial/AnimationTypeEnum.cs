/*
 * Animation styles for tutorial elements: solid, flashing or bounce.
 */
namespace Sugar.Tutorial
{
    public enum AnimationTypeEnum
    {
        Solid,
        Flashing,
        Bounce
    }
}
