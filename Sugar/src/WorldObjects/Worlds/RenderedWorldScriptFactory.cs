/*
 * Factory for a whole rendered world: it creates the world script from its controller, its meshes,
 * and the ceiling, KingsForest, overlay grid and darkening mask objects.
 */
using UnityEngine;
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.WorldObjects.RenderOrderManager;
using Sugar.WorldObjects.Plots;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.Camps;

namespace Sugar.WorldObjects.Worlds
{
    public interface RenderedWorldScriptFactory
    {
        RenderedWorldScript CreateRenderedWorld (WorldController worldController);

        /// <summary>
        /// Returns an array of Mesh, whereas the other builders return a script or a GameObject.
        /// </summary>
        Mesh[] CreateMeshes(Vector3 controllerBounds);

        GameObject CreateCeiling(Vector3 center, Vector3 size);

        GameObject CreateKingsForest (Vector3 center, Vector3 size);

        /// <summary>
        /// The overlay grid and the darkening mask are both sized from the controller bounds, and
        /// the ceiling and forest from a center and a size.
        /// </summary>
        GameObject CreateOverlayGrid (Vector3 controllerBounds);

        GameObject CreateDarkeningMask (Vector3 controllerBounds);
    }
}
