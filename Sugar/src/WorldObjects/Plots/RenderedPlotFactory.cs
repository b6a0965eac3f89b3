using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.WorldObjects.Worlds;
using UnityEngine;

namespace Sugar.WorldObjects.Plots
{
	/// <summary>
	/// Plot factory for the plot object. 
	/// </summary>
	public class RenderedPlotFactory : RenderedPlotScriptFactory
	{
		public static Material SelectedMaterial { get; protected set; }
		public static Material UnselectedMaterial { get; protected set; }

		/// <summary>
		/// The materials are shared by every plot. A change to one affects all plots.
		/// </summary>
		static RenderedPlotFactory()
		{
			SelectedMaterial = new Material(Shaders.Plot);
			SelectedMaterial.renderQueue = RenderOrders.Plots;
			SelectedMaterial.mainTexture = Resources.Load<Texture2D>("PlotSelectedTexture");

			UnselectedMaterial = new Material(Shaders.OrderedUnlitTransparent);
			UnselectedMaterial.renderQueue = RenderOrders.Plots;
			UnselectedMaterial.mainTexture = Resources.Load<Texture2D>("PlotTexture");
		}

		/// <summary>
		/// Creates a new Plot instance based off the provided mesh data.
		/// </summary>
		/// <param name="shape"> The mesh coordinate details for the model.</param>
		/// <returns></returns>
		public RenderedPlotScript CreateRenderedPlot(ShapeRuntime shape)
		{
			GameObject gameObject = new GameObject("Plot");
			RenderedPlotScript renderedPlot = gameObject.AddComponent<RenderedPlotScript>();


			renderedPlot.width = (int)shape.Width;
			renderedPlot.height = (int)shape.Height;
			renderedPlot.transform.localScale = Vector3.one;

			gameObject.layer = LayerMask.NameToLayer("Plot");

			gameObject.AddComponent<MeshFilter>();
			MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
			// sharedMaterial is used so no per-plot material copy is made.
			meshRenderer.sharedMaterial = RenderedPlotFactory.UnselectedMaterial;

			DraggableObjectScript draggable = gameObject.AddComponent<DraggableObjectScript>();
			draggable.RenderedObject = renderedPlot;

			gameObject.AddComponent<BoxCollider>();

			LocalGridScript localGrid = gameObject.AddComponent<LocalGridScript>();
			localGrid.RenderedObject = renderedPlot;
			renderedPlot.LocalGrid = localGrid;
			localGrid.MovementFace = CubemapFace.PositiveY;
			localGrid.OriginToMovementPlaneOffset = Vector3.zero;

			return renderedPlot;
		}

		/// <summary>
		/// Generates a plot mesh instance from the given bounds
		/// </summary>
		/// <param name="bounds"> The size of the plot</param>
		/// <returns> The Mesh representation of a plot</returns>
		public Mesh CreateMesh(Vector3 bounds)
		{
			Vector3[] vertices = new Vector3[16];
			Vector2[] uv = new Vector2[16];
			int[] triangles = new int[54];

			float width = bounds.x;
			float height = bounds.z;

			const float outerPadding = 0.2f;
			const float innerBorder = 1f;

			// 16 vertices on a plot, all arranged in a subdivided grid
			float[] xOutside = new [] { outerPadding / Constants.GRIDS_PER_METER, // left most vertex
					     (outerPadding + innerBorder) / Constants.GRIDS_PER_METER, // second x coordinate
					     (width - outerPadding - innerBorder) / Constants.GRIDS_PER_METER, // 3rd x coordinate
					     (width - outerPadding) / Constants.GRIDS_PER_METER }; // 4th (right most) x coordinate
			float[] zOutside = new [] { outerPadding / Constants.GRIDS_PER_METER, // 1st z coordinate
					     (outerPadding + innerBorder) / Constants.GRIDS_PER_METER, // 2nd z coordinate
					     (height - outerPadding - innerBorder) / Constants.GRIDS_PER_METER, // 3rd z coordinate
					     (height - outerPadding) / Constants.GRIDS_PER_METER }; // 4th (top most) z coordinate

			// The border bands map to the outer sixth of the texture on each side.
			float[] u = new [] { 0f,
					     1f / 6f,
					     5f / 6,
					    1f };

			int i;
			int j;
			int phase;
			// loop to create the 4x4 vertices per plot
			for (i = 0; i < 4; i++) { // x direction
				for (j = 0; j < 4; j++) { // z direction
					phase = j + (i * 4);
					vertices[phase] = new Vector3(xOutside[i], 0, zOutside[j]);
					uv[phase] = new Vector2(u[i], u[j]);
				}
			}

			// the 16 vertices are connected by 9 squares, each made of two triangles (6 indices)
			int s;
			int x; 
			int y;

			for( x = 0; x < 3; x ++ ){
				for( y = 0; y < 3; y ++ ){
					// Each cell takes 6 indices and each x column 18, so 3x3 cells fill all 54.
					// Indices +1, +4 and +5 are the neighbours along z, along x and on the
					// diagonal.
					s = (x * 18) + (y * 6);
					phase = (x * 4) + (y); 
					triangles[ s + 0] = phase;
					triangles[ s + 1] = phase + 1;
					triangles[ s + 2] = phase + 5;
					triangles[ s + 3] = phase;
					triangles[ s + 4] = phase + 5;
					triangles[ s + 5] = phase + 4;
				}
			}

			Mesh mesh = new Mesh {
				vertices = vertices,
				uv = uv,
				triangles = triangles
			};
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			return mesh;
		}

	}
}
