/*
 * Base contract for rendered world objects, exposing their local grid and controller and a way to
 * destroy them.
 */
using UnityEngine;
using Sugar.WorldObjects.RenderOrderManager;

namespace Sugar.WorldObjects
{
    public interface IRenderedObject : IBaseScript
    {
        LocalGridScript LocalGrid { get; }
        BaseController Controller { get; }

        void Destroy();
    }
}
