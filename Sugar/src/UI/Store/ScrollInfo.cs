/*
 * Holds a container size and a scroll position as settable values.
 */
namespace Sugar.UI.Store
{
    public class ScrollInfo
    {
        public float ContainerSize { get; set; }
        public float Position { get; set; }
    }
}
