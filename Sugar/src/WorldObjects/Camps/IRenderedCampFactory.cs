/*
 * Factory that builds a rendered camp from a shape and a camp type, and builds a selection mesh
 * sized by bounds.
 */
using Sugar.AbstractObjects;
using UnityEngine;

namespace Sugar.WorldObjects.Camps
{
    public interface IRenderedCampFactory
    {
        RenderedCampScript CreateRenderedCamp(ShapeRuntime shape, string campType);

        Mesh CreateSelectionMesh(Vector3 bounds);
    }
}
