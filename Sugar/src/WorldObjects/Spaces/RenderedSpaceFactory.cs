/*
 * Builds a bare game object for one space: named after the space data, put on the Space layer,
 * given a rendered space script and a box collider, then reset to zero local position and
 * rotation.
 */
using Sugar.AbstractObjects;
using UnityEngine;

namespace Sugar.WorldObjects.Spaces
{
    public class RenderedSpaceFactory : RenderedSpaceScriptFactory
    {
		/// <summary>
		/// The collider is added without a size; it is sized elsewhere.
		/// </summary>
		public RenderedSpaceScript CreateRenderedMesh(SpaceRuntime data)
        {
			GameObject gameObject = new GameObject(data.Name);
			gameObject.layer = LayerMask.NameToLayer("Space");
			RenderedSpaceScript renderedSpace = gameObject.AddComponent<RenderedSpaceScript>();

			gameObject.AddComponent<BoxCollider>();

			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localEulerAngles = Vector3.zero;
			return renderedSpace;
		}
    }
}
