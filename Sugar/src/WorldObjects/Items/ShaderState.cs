/*
 * Shader modes for an item, ranging from selection and ghost highlights through coloured blends to
 * Normal.
 */
namespace Sugar.WorldObjects.Items
{
    public enum ShaderState
    {
        Selected,
        SelectedDelivery,
        Ghost,
        Invalid,
        Colored,
        ColoredBlend,
        ColoredOverlay,
        Normal
    }
}
