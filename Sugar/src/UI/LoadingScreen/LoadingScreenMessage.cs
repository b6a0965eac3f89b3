/*
 * Message keys, marked MessageEnum, that advance, finish or reset a loading screen progress bar.
 */
using Sugar.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.LoadingScreen
{
    [MessageEnum]
    public enum LoadingScreenMessage
    {
        IncrementProgressBar,
        Finish,
        Reset
    }

}
