/*
 * The three display states of a partition arrow: disabled, enabled or invisible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public enum ArrowState
    {
        Disabled,
        Enabled,
        Invisible
    }
}
