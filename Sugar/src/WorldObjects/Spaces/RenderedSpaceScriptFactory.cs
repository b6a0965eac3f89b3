/*
 * Factory that builds a RenderedSpaceScript from SpaceRuntime data.
 */
using Sugar.AbstractObjects;

namespace Sugar.WorldObjects.Spaces
{
    public interface RenderedSpaceScriptFactory
    {
        RenderedSpaceScript CreateRenderedMesh(SpaceRuntime data);
    }
}
