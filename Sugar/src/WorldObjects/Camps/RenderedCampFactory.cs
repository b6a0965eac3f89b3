using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.WorldObjects.Camps.Components;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.WorldObjects.Camps
{
	/// <summary>
	/// Builds a camp object: its selection mesh (hidden until selected), collider, grid for the camp's items,
	/// move arrows, dirt patch, drag and placement checks.
	/// </summary>
	public class RenderedCampFactory : IRenderedCampFactory
	{
		public RenderedCampScript CreateRenderedCamp(ShapeRuntime shape, string campType)
		{
			var gameObject = new GameObject(campType);
			gameObject.layer = LayerMask.NameToLayer("Object2D");
			gameObject.AddComponent<MeshFilter>();
			var meshRenderer = gameObject.AddComponent<MeshRenderer>();
			meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
			meshRenderer.material.mainTexture = Resources.Load<Texture2D>("PlotSelectedTexture");
			meshRenderer.enabled = false;
			gameObject.AddComponent<BoxCollider>();

			var camp = gameObject.AddComponent<RenderedCampScript>();
			camp.width = (int)shape.Width;
			camp.height = (int)shape.Height;

			var grid = gameObject.AddComponent<LocalGridScript>();
			grid.RenderedObject = camp;
			grid.MovementFace = CubemapFace.PositiveY;
			camp.LocalGrid = grid;

			gameObject.AddComponent<InvalidCampLocationCheckScript>();
			gameObject.AddComponent<DraggableCampScript>().RenderedCamp = camp;
			camp.ShaderSelector = new CampShaderSelector(camp);

			camp.ArrowContainer = new GameObject("Arrows");
			camp.ArrowContainer.transform.SetParent(gameObject.transform, false);
			camp.NorthArrow = CreateArrow(camp.ArrowContainer, 0, "NorthArrow");
			camp.EastArrow = CreateArrow(camp.ArrowContainer, 90, "EastArrow");
			camp.SouthArrow = CreateArrow(camp.ArrowContainer, 180, "SouthArrow");
			camp.WestArrow = CreateArrow(camp.ArrowContainer, 270, "WestArrow");
			camp.ArrowContainer.SetActive(false);

			var dirt = new GameObject("DirtPatch");
			dirt.transform.SetParent(gameObject.transform, false);
			dirt.AddComponent<MeshFilter>().mesh = CreateSelectionMesh(new Vector3(shape.Width, 0, shape.Height));
			dirt.AddComponent<MeshRenderer>();
			camp.DirtPatch = dirt.AddComponent<DirtPatchScript>();
			camp.DirtPatch.UntappedMaterial = new Material(Shaders.OrderedUnlitTransparent);
			camp.DirtPatch.UntappedMaterial.renderQueue = RenderOrders.Camps;
			camp.DirtPatch.TappedMaterial = new Material(camp.DirtPatch.UntappedMaterial);
			camp.DirtPatch.TappedMaterial.color = new Color(0.8f, 0.8f, 0.8f);
			camp.DirtPatch.SetTappedState(false);

			return camp;
		}

		/// <summary>
		/// A flat quad over bounds (in tiles), just above the ground.
		/// </summary>
		public Mesh CreateSelectionMesh(Vector3 bounds)
		{
			var size = bounds / Constants.TilesPerMeter;
			const float lift = 0.01f;
			var mesh = new Mesh
			{
				vertices = new[] { new Vector3(0, lift, 0), new Vector3(0, lift, size.z), new Vector3(size.x, lift, size.z), new Vector3(size.x, lift, 0) },
				uv = new[] { Vector2.zero, Vector2.up, Vector2.one, Vector2.right },
				triangles = new[] { 0, 1, 2, 0, 2, 3 }
			};
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}

		private static GameObject CreateArrow(GameObject parent, float angle, string name)
		{
			var arrow = GameObject.CreatePrimitive(PrimitiveType.Quad);
			arrow.name = name;
			arrow.transform.SetParent(parent.transform, false);
			arrow.transform.localScale = new Vector3(0.425f, 0.2125f, 1);
			arrow.transform.localEulerAngles = new Vector3(90, angle, 0);
			var meshRenderer = arrow.GetComponent<MeshRenderer>();
			meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
			meshRenderer.material.mainTexture = Resources.Load<Texture2D>("MoveArrowTexture");
			meshRenderer.material.renderQueue = RenderOrders.Camps;
			return arrow;
		}
	}
}
