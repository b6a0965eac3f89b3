/*
 * Lists the directions a UI element may grow in: one axis, both or none.
 */
namespace Sugar.UI.Enums
{
    public enum Expandable
    {
        None,
        Horizonal,
        Vertical,
        Both
    }
}
