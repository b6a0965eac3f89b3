/*
 * Builds the scene object for one wall. The root sits on the "Ignore Raycast" layer, while a child
 * "Clicker" on the "Wall" layer carries the box collider used for picking. Two local grids, one on
 * each Z face, give separate interior and exterior placement planes.
 */
using UnityEngine;

namespace Sugar.WorldObjects.Walls {
	public class RenderedWallFactory : RenderedWallScriptFactory {
		public RenderedWallScript CreateRenderedMesh(string direction) {
			GameObject gameObject = new GameObject("Wall " + direction) {
				layer = LayerMask.NameToLayer("Ignore Raycast")
			};
			RenderedWallScript renderedWall = gameObject.AddComponent<RenderedWallScript>();

			// The clicker is a separate object so that its layer can differ from the root's, and
			// raycasts against the Wall layer hit only its collider.
			GameObject clickObject = new GameObject("Clicker") {
				layer = LayerMask.NameToLayer("Wall")
			};
			renderedWall.WallClicker = clickObject.AddComponent<WallClicker>();
			renderedWall.WallClicker.RenderedWall = renderedWall;
			renderedWall.WallClicker.BoxCollider = clickObject.AddComponent<BoxCollider>();
			renderedWall.WallClicker.transform.parent = renderedWall.transform;

			LocalGridScript interiorLocalGrid = gameObject.AddComponent<LocalGridScript>();
			interiorLocalGrid.RenderedObject = renderedWall;
			interiorLocalGrid.MovementFace = CubemapFace.NegativeZ;
			renderedWall.LocalGrid = interiorLocalGrid;

			// A second LocalGridScript on the same object faces the opposite direction and is
			// stored apart as ExteriorLocalGrid.
			LocalGridScript exteriorLocalGrid = gameObject.AddComponent<LocalGridScript>();
			exteriorLocalGrid.RenderedObject = renderedWall;
			exteriorLocalGrid.MovementFace = CubemapFace.PositiveZ;
			renderedWall.ExteriorLocalGrid = exteriorLocalGrid;

			renderedWall.transform.localPosition = Vector3.zero;
			renderedWall.transform.localEulerAngles = Vector3.zero;

			// This root collider is separate from the clicker's own collider.
			renderedWall.UnityGameObject.AddComponent<BoxCollider>();

			return renderedWall;
		}
	}
}
