/*
 * Tests whether an object would collide at a position by building a temporary box collider with
 * the object's own box size and transform. It checks that box's bounds against a list of rendered
 * objects, then falls back to the world ceiling and forest colliders. CheckForCollision drives the
 * sequence: CreateTestGameObject fills the shared testGameObject and testCollider fields, the
 * targets come from the caller or from the virtual GenerateCollisionTestList, and
 * DestroyTestGameObject clears both fields before the result is returned. The default list depends
 * on the object's rug and NPC flags, the game state and, for doors and windows, the wall they sit
 * in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sugar;
using Sugar.Common;
using Sugar.WorldObjects.Worlds;

namespace Sugar.WorldObjects.Items.Components
{
	public class InvalidLocationCheckScript : MonoBehaviour
	{
		/// <summary>
		/// The temporary object and its collider exist only during a CheckForCollision call.
		/// CreateTestGameObject sets them and DestroyTestGameObject clears them.
		/// </summary>
		GameObject testGameObject;
		BoxCollider testCollider;

		public BaseController CheckForCollision(IEnumerable<IRenderedObject> collisionTargets = null)
		{
			// Tests at the object's current position.
			return CheckForCollision(transform.position, collisionTargets);
		}

		public BaseController CheckForCollision(Vector3 position, IEnumerable<IRenderedObject> collisionTargets = null)
		{
			BaseController collidingObject = null;

			CreateTestGameObject();
			// Moving only the test object lets callers try a candidate spot without moving the
			// real object.
			testGameObject.transform.position = position;

			// A null list means the default list for this object type is built here. Passing a
			// list skips that work.
			if (collisionTargets == null)
				collisionTargets = GenerateCollisionTestList();

			if (collisionTargets != null)
			{
				// A hit with no controller counts as no hit and falls
				// through to the ceiling and forest checks.
				IRenderedObject check = Utility.CheckCollision((collisionTargets), testCollider.bounds);
				if (check != null)
					collidingObject = check.Controller;
			}

			if (collidingObject == null)
			{
				// Ceiling and forest hits return the world controller itself, so callers get a
				// non-null result for those too.
				WorldController wc = Application.SystemServices.SystemManager.WorldsManager.WorldController;

				//Check Ceiling/KF
				if(Utility.CheckCollision(wc.CeilingCollider, testCollider.bounds))
					collidingObject = wc;
				else if (Utility.CheckCollision(wc.KingsForestCollider, testCollider.bounds))
					collidingObject = wc;
			}

			// The test object is destroyed on every path, so the returned controller is the only
			// lasting result.
			DestroyTestGameObject();

			return collidingObject;
		}

		public void CreateTestGameObject()
		{
			//for testing boundaries on rotation
			testGameObject = new GameObject("Test Rotation Object");
			// Copying the parent, scale, rotation and position makes the test collider's world
			// bounds match the space the real object would occupy when rotated.
			testGameObject.transform.parent = transform.parent;
			testGameObject.transform.localScale = transform.localScale;
			testGameObject.transform.rotation = transform.rotation;
			testGameObject.transform.position = transform.position;

			testCollider = testGameObject.AddComponent<BoxCollider>();

			BoxCollider collider = gameObject.GetComponent<BoxCollider>();
			if (collider != null)
			{
				testCollider.size = collider.size;
				testCollider.center = collider.center;
			}
			else
			{
				// With no BoxCollider on this object, the test box has zero size.
				testCollider.size = Vector3.zero;
				testCollider.center = Vector3.zero;
			}

		}

		public void DestroyTestGameObject()
		{
			testCollider = null;

			if (testGameObject != null)
			{
				// Deactivating first takes the collider out of play at once, because Destroy only
				// removes the object at the end of the frame.
				testGameObject.SetActive(false);
				Destroy(testGameObject);
			}
		}

		/// <summary>
		/// Should be called only on the lowest level object (ToolScript for tools)
		/// </summary>
		public virtual List<IRenderedObject> GenerateCollisionTestList()
		{
			Object2DController controller = gameObject.GetComponent<RenderedObject2DScript>().Controller as Object2DController;


			List<IRenderedObject> collisionTargets = new List<IRenderedObject>();

			bool isRug = controller.ToolData.Rug;
			bool isNPC = controller.ToolData.IsNpc();

			List<ItemController> items = Application.SystemServices.SystemManager.ItemsManager.Controllers;
			List<Walls.WallController> walls = Application.SystemServices.SystemManager.WallsManager.Controllers;
			List<BuildMode.Partitions.PartitionController> partitions = Application.SystemServices.SystemManager.BuildModeManager.PartitionManager.Controllers;
			List<Specialty.Tree.TreeController> trees = Application.SystemServices.SystemManager.TreeManager.Controllers;
			List<Camps.CampController> camps = Application.SystemServices.SystemManager.CampManager.Controllers;
			List<Specialty.CofferController> coffers = Application.SystemServices.SystemManager.CofferManager.Controllers;
			List<Plots.PlotController> plots = Application.SystemServices.SystemManager.PlotsManager.Controllers;
			List<Specialty.TerrainController> terrains = Application.SystemServices.SystemManager.TerrainManager.Controllers;
			List<Specialty.SpecialtyItemController> specialties = Application.SystemServices.SystemManager.SpecialtyItemManager.Controllers;

			//add Items
			collisionTargets.AddRange(items.FindAll(i => (i.ToolData.Rug == isRug) && !i.PlotObject && !i.Immutable).Select(x => x.RenderedObject));
			// The item filter above pairs rugs only with rugs and other items only with non-rugs.
			// Plot objects and immutable items are skipped in both cases.
			collisionTargets.AddRange(trees.Select(x => x.RenderedObject));
			collisionTargets.AddRange(plots.Select(x => x.RenderedObject));
			collisionTargets.AddRange(terrains.Select(x => x.RenderedObject));
			collisionTargets.AddRange(specialties.Select(x => x.RenderedObject));

			//Add Walls
			if (Application.SystemServices.GlobalData.GameState.Current != "Build")
				collisionTargets.AddRange(walls.Select(x => x.RenderedObject));
			else
				collisionTargets.AddRange(partitions.Select(x => x.RenderedObject));

			//Add Camps
			if (!isRug)
			{
				// Rugs skip camps and coffers entirely. NPCs skip camps but are still tested
				// against coffers.
				if(!isNPC)
					collisionTargets.AddRange(camps.Select(x => x.RenderedObject));
				collisionTargets.AddRange(coffers.Select(x => x.RenderedObject));
			}
			
			//Update collisionTargets		
			collisionTargets.Remove(controller.RenderedObject);
			// A door or window sits inside its wall, so the parent wall, every wall overlapping
			// it, and their partitions are removed. For example, a door in wall A that overlaps
			// wall B drops A, B and each partition whose WallController is A or B.
			if (controller.ToolData.Door || controller.ToolData.Window)
			{
				BaseController parent = controller.Parent;

				Walls.WallController doorParent = parent as Walls.WallController;
				if (doorParent != null)
				{
					collisionTargets.Remove(doorParent.RenderedObject);
					if (doorParent.WallOverlaps != null)
					{
						foreach (Walls.WallOverlap wall in doorParent.WallOverlaps)
						{
							collisionTargets.Remove(wall.OtherWall.RenderedObject);
							foreach (BuildMode.Partitions.PartitionController part in partitions)
							{
								if (part.WallController == wall.OtherWall)
									collisionTargets.Remove(part.RenderedObject);
							}

						}
					}
				}

				// This loop runs even when the parent is not a WallController, and it removes any
				// partition attached to that parent.
				foreach (BuildMode.Partitions.PartitionController part in partitions)
				{
					if (part.WallController == parent)
						collisionTargets.Remove(part.RenderedObject);
				}
			}

			//Add Ceiling/KF
			WorldController wc = Application.SystemServices.SystemManager.WorldsManager.WorldController;
			// The ceiling and forest colliders are always appended last, after all removals.
			collisionTargets.Add(wc.CeilingCollider);
			collisionTargets.Add(wc.KingsForestCollider);
			
			return collisionTargets;
		}
	}
}
