/*
 * Factory that creates a rendered wall for a direction passed as a string.
 */
using Sugar.AbstractObjects;
using UnityEngine;

namespace Sugar.WorldObjects.Walls
{
    public interface RenderedWallScriptFactory
    {
        RenderedWallScript CreateRenderedMesh(string direction);
    }
}
