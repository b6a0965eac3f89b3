/*
 * Render graph layers: the standard layer and an overlay layer.
 */
using System.Runtime.CompilerServices;
using Sugar.Common;

namespace Sugar.WorldObjects.RenderOrderManager
{
    public enum GraphLayer
    {
        Standard,
        Overlay
    }
}
