/*
 * Nine anchor points on a three-by-three grid, listed row by row from top-left.
 */
using UnityEngine;

namespace Sugar.UI
{
    public enum Origin
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

}
