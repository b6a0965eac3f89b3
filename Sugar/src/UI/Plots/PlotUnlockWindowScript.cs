/*
 * Plot unlock window type with no behavior beyond WindowScript's.
 */
using DG.Tweening;
using Sugar.UI.Store;
using UnityEngine;

namespace Sugar.UI.Plots
{
    public class PlotUnlockWindowScript : WindowScript
    {
    }
}
