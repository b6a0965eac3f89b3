/*
 * Factory that creates an IRenderedObject2D from either an ArtAssetObject or a name.
 */
using Sugar.AbstractObjects;
using UnityEngine;

namespace Sugar.WorldObjects.Items
{
    public interface IRenderedObject2DFactory
    {
        IRenderedObject2D CreateRenderedObject2D(ArtAssetObject item);

        IRenderedObject2D CreateRenderedObject2D(string name);
    }
}
