using System.Linq;
using Sugar.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Plots
{
	/// <summary>
	/// A locked plot on the ground: a bordered mesh of width by height tiles that highlights when selected,
	/// and can be unlocked only where it borders open (unlocked) land.
	/// </summary>
	public class RenderedPlotScript : RenderedObjectScript, IPointerClickHandler
	{
		public int width;
		public int height;

		public PlotController PlotController { get; set; }

		public override BaseController Controller
		{
			get { return PlotController; }
		}

		/// <summary>
		/// The world point at the middle of the plot.
		/// </summary>
		public Vector3 Center
		{
			get { return transform.TransformPoint(BoxCollider.center); }
		}

		/// <summary>
		/// Rebuilds the mesh, collider and grid for the current width and height.
		/// </summary>
		public void UpdateMesh()
		{
			var bounds = new Vector3(width, 0, height);
			GetComponent<MeshFilter>().mesh = Application.SystemServices.SystemManager.PlotsManager.RenderedFactory.CreateMesh(bounds);

			var size = bounds / Constants.TilesPerMeter;
			BoxCollider.size = new Vector3(size.x, 0.1f, size.z) - Constants.Shrink;
			// The box top is at y = 0, above the world's, so a tap on the plot reaches the plot.
			BoxCollider.center = new Vector3(size.x / 2f, -BoxCollider.size.y / 2f, size.z / 2f);
			LocalGrid.MovementBounds = bounds;
		}

		public void OnPointerClick(PointerEventData data)
		{
			if (PlotController.CanClick())
				PlotController.ClickCommand.Execute();
		}

		public void Selected(bool selected)
		{
			GetComponent<MeshRenderer>().sharedMaterial = selected ? RenderedPlotFactory.SelectedMaterial : RenderedPlotFactory.UnselectedMaterial;
		}

		/// <summary>
		/// True when a tile just outside one of the plot's edges is open land: inside the world and under no
		/// other plot.
		/// </summary>
		public bool CheckLocationConstrained()
		{
			var worldGrid = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject.LocalGrid;
			var others = Application.SystemServices.SystemManager.PlotsManager.Controllers
				.Where(p => p != PlotController && !p.Destroyed)
				.Select(p => p.RenderedObject.BoxCollider.bounds).ToList();
			float tile = Constants.OneTileInMeters;
			var probeSize = Vector3.one * (tile / 2f);
			for (int x = 0; x < width; x++)
			{
				for (int z = 0; z < height; z++)
				{
					if (x != 0 && z != 0 && x != width - 1 && z != height - 1)
					{
						continue;
					}
					foreach (var step in new[] { Vector3.left, Vector3.right, Vector3.back, Vector3.forward })
					{
						var local = new Vector3((x + 0.5f) * tile, BoxCollider.center.y, (z + 0.5f) * tile) + step * tile;
						if (local.x > 0 && local.x < width * tile && local.z > 0 && local.z < height * tile)
						{
							continue;
						}
						var point = transform.TransformPoint(local);
						if (worldGrid.CheckAgainstBounds(new Bounds(point, probeSize)) == Rectangle.BoundsCheck.Inside && !others.Any(b => b.Contains(point)))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
