/*
 * Builds a floor GameObject on the Floor layer with a mesh filter, a layered unlit material
 * carrying the colour map texture, a thin box collider, a RenderedFloorScript and a
 * LocalGridScript facing positive Y. Sizing is left to SetShape, which runs last because it writes
 * the grid's movement bounds.
 */
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Camps.Components;
using UnityEngine;

namespace Sugar.WorldObjects.Floors
{
	public class RenderedFloorFactory : RenderedFloorScriptFactory
	{
		public RenderedFloorFactory() : base() { }

		public RenderedFloorScript CreateRenderedMesh(FloorRuntime data)
		{
			GameObject floorObject = new GameObject("Floor");
			floorObject.layer = LayerMask.NameToLayer("Floor");
			floorObject.transform.localScale = Vector3.one;
			floorObject.transform.position = Vector3.zero;
			floorObject.AddComponent<MeshFilter>();
			MeshRenderer meshRenderer = floorObject.AddComponent<MeshRenderer>();

			Material material = new Material(Common.Shaders.FloorUnlitLayered);
			meshRenderer.material = material;
			material.renderQueue = RenderOrders.Floors;

			meshRenderer.material.SetTexture("_LumoTex", Resources.Load<Texture2D>("FloorColorMap"));

			BoxCollider collider = floorObject.AddComponent<BoxCollider>();
			// A slab 0.1 thick, centred 0.05 below the origin, so its top sits at y 0 over the
			// unit square starting at the origin; SetSize later stretches it in x and z.
			collider.size = new Vector3(1, 0.1f, 1);
			collider.center = new Vector3(0.5f, -0.05f, 0.5f);

			RenderedFloorScript script = floorObject.AddComponent<RenderedFloorScript>();
			script.LocalGrid = floorObject.AddComponent<LocalGridScript>();
			script.LocalGrid.OriginToMovementPlaneOffset = Vector3.zero;
			script.LocalGrid.MovementFace = CubemapFace.PositiveY;
			script.LocalGrid.RenderedObject = script;
			script.SetShape(data.Shape);

			return script;
		}

	}
}
