/*
 * Top room label; it adds nothing to the shared label behavior.
 */
namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class TopLabelScript : LabelScript
    {
    }
}
