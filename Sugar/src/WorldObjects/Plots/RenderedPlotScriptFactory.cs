/*
 * Factory that builds a rendered plot from a shape, and builds a mesh sized by bounds.
 */
using UnityEngine;
using Sugar.AbstractObjects;
using Sugar.Common;

namespace Sugar.WorldObjects.Plots
{
    public interface RenderedPlotScriptFactory
    {
        RenderedPlotScript CreateRenderedPlot(ShapeRuntime shape);

        Mesh CreateMesh(Vector3 bounds);
    }
}
