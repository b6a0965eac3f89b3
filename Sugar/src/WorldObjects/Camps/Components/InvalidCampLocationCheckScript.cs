/*
 * Builds the list of rendered objects a camp is tested against when it is placed. It overrides the
 * item version in InvalidLocationCheckScript, so the base CheckForCollision calls this whenever no
 * list is passed in. Targets come from the system managers, then the camp's own coffers and the
 * camp itself are left out, and the world ceiling and forest colliders are added last.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sugar;
using Sugar.WorldObjects.Spaces;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Items.Specialty.Tree;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.Items.Components;
using Sugar.WorldObjects.Plots;
using Sugar.WorldObjects.Worlds;

namespace Sugar.WorldObjects.Camps.Components
{
	public class InvalidCampLocationCheckScript : InvalidLocationCheckScript
	{
		
		/// <summary>
		/// Should be called only on the lowest level object (ToolScript for tools)
		/// </summary>
		public override List<IRenderedObject> GenerateCollisionTestList()
		{
			List<IRenderedObject> collisionTargets = new List<IRenderedObject>();
			
			// The camp's own rendered object. Its controller decides which coffers count as this
			// camp's own, and the object itself is taken out of the list before returning.
			IRenderedObject renderedObj = GetComponent<RenderedCampScript>();

			List<ItemController> itemControllers = Application.SystemServices.SystemManager.ItemsManager.Controllers;
			List<WallController> wallControllers = Application.SystemServices.SystemManager.WallsManager.Controllers;
			List<TreeController> treeControllers = Application.SystemServices.SystemManager.TreeManager.Controllers.ToList();
			List<CampController> campControllers = Application.SystemServices.SystemManager.CampManager.Controllers.ToList();
			List<CofferController> cofferControllers = Application.SystemServices.SystemManager.CofferManager.Controllers.ToList();
			List<PlotController> plotControllers = Application.SystemServices.SystemManager.PlotsManager.Controllers.ToList();
			List<TerrainController> terrainControllers = Application.SystemServices.SystemManager.TerrainManager.Controllers.ToList();
			List<SpaceController> spaceControllers = Application.SystemServices.SystemManager.SpacesManager.Controllers.ToList();
			List<SpecialtyItemController> specialtyItemControllers = Application.SystemServices.SystemManager.SpecialtyItemManager.Controllers.ToList();

			//add Items
			collisionTargets.AddRange(itemControllers.FindAll(i => !i.ToolData.Rug && (!i.PlotObject && !i.Immutable)).Select(x => x.RenderedObject));

			//Add Walls
			collisionTargets.AddRange(wallControllers.Select(x => x.RenderedObject));
			// Rugs, plot objects and immutable items are filtered out of the item list above.
			// Trees, camps, plots, terrain, spaces and specialty items are all added unfiltered,
			// and the camp list includes this camp.
			collisionTargets.AddRange(treeControllers.Select(x => x.RenderedObject));
			collisionTargets.AddRange(campControllers.Select(x => x.RenderedObject));
			collisionTargets.AddRange(plotControllers.Select(x => x.RenderedObject));
			collisionTargets.AddRange(terrainControllers.Select(x => x.RenderedObject));
			collisionTargets.AddRange(spaceControllers.Select(x => x.RenderedObject));
			collisionTargets.AddRange(specialtyItemControllers.Select(x => x.RenderedObject));

			// Coffers whose Parent is this camp are skipped so a camp never collides with its own
			// coffers. If the controller is not a CampController, the cast gives null, and only
			// coffers with a null Parent are skipped.
			CampController ownerOfCollisionCheckObject = renderedObj.Controller as CampController;
			foreach (CofferController coffer in cofferControllers)
			{
				if (coffer.Parent != ownerOfCollisionCheckObject)
					collisionTargets.Add(coffer.RenderedObject);
			}
			
			//Update collisionTargets		
			collisionTargets.Remove(renderedObj);
			
			WorldController wc = Application.SystemServices.SystemManager.WorldsManager.WorldController;
			//Add Ceiling/KF
			collisionTargets.Add(wc.CeilingCollider);
			// Both world colliders are in the list, and CheckForCollision also tests them
			// separately when the list yields no controller.
			collisionTargets.Add(wc.KingsForestCollider);
			
			return collisionTargets;
		}
	}
}
