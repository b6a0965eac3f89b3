/*
 * Factory that turns a FloorRuntime into its RenderedFloorScript.
 */
using UnityEngine;
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.WorldObjects.Plots;

namespace Sugar.WorldObjects.Floors
{
    public interface RenderedFloorScriptFactory
    {
        RenderedFloorScript CreateRenderedMesh(FloorRuntime floor);
    }
}
