/*
 * Flags naming HUD elements, so several can be combined into one value.
 */
using UnityEngine;
using System;

namespace Sugar.UI
{
    [Flags]
    public enum UIElementsStateEnum
    {
        None = 0,

        MyKingdomButton = 1 << 0,
        MiddlePanel = 1 << 1,
        CurrencyPanel = 1 << 2,
        TaskButton = 1 << 3,
        DesignButton = 1 << 4,
        BuildButton = 1 << 5,
        
        /// <summary>
        /// All sets the low sixteen bits, which covers every defined element along with unused
        /// bits.
        /// </summary>
        All = 0xFFFF
    }

}
