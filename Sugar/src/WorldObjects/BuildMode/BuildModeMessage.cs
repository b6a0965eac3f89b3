/*
 * Message keys for build mode, marked MessageEnum; CollinearityUpdated is the only key.
 */
using UnityEngine;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.UI;
using Sugar.Common;

namespace Sugar.WorldObjects.BuildMode
{
    [MessageEnum]
    public enum BuildModeMessage
    {
        CollinearityUpdated,
    }
}
