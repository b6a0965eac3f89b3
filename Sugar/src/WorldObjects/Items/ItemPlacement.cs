/*
 * Places art assets in the world, either right away or after a later click on a wall or floor.
 * Place routes wall and floor textures, and items that need a wall (walls, doors, windows), into a
 * pending state held in static fields. WallClicked or FloorClicked then consumes that state. Other
 * items are positioned at once in front of the camera. Positioning builds a temporary box collider
 * on a local grid, snaps it, and asks Placement to search for a spot clear of the colliders of
 * existing world objects. Every change to Mode also updates the global wall display state. A
 * one-shot callback fires after each placement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Result = Sugar.Common.Placement.Result;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Floors;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using Sugar.WorldObjects.Spaces;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.Worlds;
using UnityEngine;
using Random = UnityEngine.Random;
using Sugar.Tutorial;

namespace Sugar.WorldObjects.Items
{
    /// <summary>
    /// All state is static, so only one placement can be pending at a time; a new Place call
    /// replaces the pending asset and the callback.
    /// </summary>
    public static class ItemPlacement
    {
        public delegate void ItemPlaced( Object2DController object2D );

        /// <summary>
        /// Each non-None mode first saves the current wall state, then raises walls ("Up") for wall
        /// textures and wall items, or lowers them ("Down") for floor textures and free items. Only
        /// the two texture modes and wall items set the "PlacingTexturesOrWall" sub-state.
        /// </summary>
        private static void SetWallsState( PlacementMode placementMode )
        {
            switch ( placementMode )
            {
                case PlacementMode.WallTexture:
                    Application.SystemServices.GlobalData.SaveWallState();
                    Application.SystemServices.GlobalData.GameSubState.Set( "PlacingTexturesOrWall" );
                    Application.SystemServices.GlobalData.WallState.Set( "Up" );
                    break;
                case PlacementMode.FloorTexture:
                    Application.SystemServices.GlobalData.SaveWallState();
                    Application.SystemServices.GlobalData.GameSubState.Set( "PlacingTexturesOrWall" );
                    Application.SystemServices.GlobalData.WallState.Set( "Down" );
                    break;
                case PlacementMode.WallItem:
                    Application.SystemServices.GlobalData.SaveWallState();
                    Application.SystemServices.GlobalData.GameSubState.Set( "PlacingTexturesOrWall" );
                    Application.SystemServices.GlobalData.WallState.Set( "Up" );
                    break;
                case PlacementMode.Item:
                    Application.SystemServices.GlobalData.SaveWallState();
                    Application.SystemServices.GlobalData.WallState.Set( "Down" );
                    break;
                default:
                    // Switching to None, as every completed placement does, also drops the pending
                    // asset.
                    pendingObject = null;
                    break;
            }
        }

        private static float tileLength = Constants.OneTileInMeters;
        /// <summary>
        /// Fired by ExecuteItemPlacedCallback; outside subscribers stay attached, while the
        /// callback passed to Place is removed after one call.
        /// </summary>
        public static event Action<Object2DController> ItemPlacedDelegate;

        /// <summary>
        /// Optional; it is notified only after a wall item has been placed by WallClicked.
        /// </summary>
        public static INotifyTutorial NotifyTutorial { get; set; }

        private static PlacementMode mode = PlacementMode.None;

        public static PlacementMode Mode
        {
            get { return mode; }
            // Setting Mode has side effects through SetWallsState, so assigning the same value
            // again still saves and resets the wall state.
            set
            {
                mode = value;
                SetWallsState( mode );
            }
        }

        /// <summary>
        /// Asset waiting for a wall or floor click; it is set by PlaceTexture or by the wall branch
        /// of PlaceItem.
        /// </summary>
        private static ArtAssetObject pendingObject;
        /// <summary>
        /// restoreObject and taskConsumedObject keep Place's flags until the deferred click creates
        /// the object.
        /// </summary>
        private static bool restoreObject;
        private static bool taskConsumedObject;
        /// <summary>
        /// Remembers the last one-shot callback so it can be unsubscribed even if it never ran.
        /// </summary>
        private static Action<Object2DController> placementCallback;
        public static ArtAssetObject PendingObject { get { return pendingObject; } }


        public enum PlacementMode
        {
            None,
            WallTexture,
            FloorTexture,
            WallItem,
            Item
        }


        /// <summary>
        /// Returns the new controller only for items placed immediately; for textures and
        /// wall-bound items it returns null, and the result arrives through the callback after the
        /// click.
        /// </summary>
        public static Object2DController Place( ArtAssetObject artAsset, Action<Object2DController> itemPlacedCallback = null, bool restore = false, bool taskConsumed = true )
        {
            Object2DController result = null;
            // The callback of the previous placement is removed before this one is added, and it
            // is released once it has run.
            ItemPlacedDelegate -= placementCallback;
            placementCallback = itemPlacedCallback;
            ItemPlacedDelegate += itemPlacedCallback;

            // The comparison is case-insensitive, so "Wall" and "FLOOR" both count as textures.
            switch ( artAsset.AssetType.ToLower() )
            {
                case "wall":
                case "floor":
                    PlaceTexture( artAsset, restore, taskConsumed );
                    break;
                default:
                    result = PlaceItem( artAsset, restore, taskConsumed );
                    break;
            }

            return result;
        }


        public static void WallClicked( WallController wallController, bool exterior, RaycastHit rayHit )
        {
            // The flag is copied before ReplaceTexture runs, and that copy decides whether the
            // replaced texture is destroyed.
            bool restore = restoreObject;

            // Clicks are ignored unless a wall texture or wall item is pending.
            if ( Mode == PlacementMode.WallTexture && pendingObject != null )
            {
                // play wallpaper sound
                Application.SystemServices.AudioManager.PlaySound( "wallpaper" );
                var textureItemManager = Application.SystemServices.SystemManager.TextureItemManager;
                Application.SystemServices.GlobalData.SetSelectedItem( null );

                // The clicked side of the wall chooses which of the wall's two textures is
                // replaced.
                var originalTexture = exterior ? wallController.ExteriorTexture : wallController.InteriorTexture;
                var newTexture = textureItemManager.ReplaceTexture( originalTexture, pendingObject, restoreObject, taskConsumedObject );

                // When restoring over a default texture, the old one is discarded; otherwise it is
                // detached and flagged as pending so it is kept.
                if ( restore && originalTexture.IsDefault )
                {
                    textureItemManager.Destroy( originalTexture );
                }
                else
                // hold original texture on stack while hole is populated with new object
                {
                    originalTexture.PendingTexture = true;
                    originalTexture.Parent = null;
                }

                // The callback runs before Mode is reset, so at that point the global wall state
                // still reflects texture placement.
                ExecuteItemPlacedCallback( newTexture );

                // clear placement mode after placing
                Mode = PlacementMode.None;

                pendingObject = null;
            }
            else if ( Mode == PlacementMode.WallItem && pendingObject != null )
            {
                // Positioning runs before the object exists, using a throwaway collider; the
                // result may be unsuccessful and still give a location.
                Result result = PositionWallItem( pendingObject, wallController, exterior, rayHit );

                // Create the object...
                var output = Application.SystemServices.SystemManager.CreateObject2D( pendingObject, restoreObject, false,taskConsumedObject );
                ModifyOrientationPositionAndParent( output, result );
                ExecuteItemPlacedCallback( output );

                // Clear placement mode after placing.
                Mode = PlacementMode.None;
                pendingObject = null;

                if ( !result.Success )
                {
                     output.RenderedItem.CheckValidity( true );
                }

                // Only wall items trigger the tutorial notification.
                if ( NotifyTutorial != null )
                    NotifyTutorial.Notify( output );
            }
        }


        public static void FloorClicked( FloorController floorController )
        {
            bool restore = restoreObject;

            if ( Mode == PlacementMode.FloorTexture && pendingObject != null )
            {
                // play floor sound
                Application.SystemServices.AudioManager.PlaySound( "floor" );
                var textureItemManager = Application.SystemServices.SystemManager.TextureItemManager;
                Application.SystemServices.GlobalData.SetSelectedItem( null );

                var originalTexture = floorController.FloorTexture;
                // Unlike the wall path, the floor controller is given the new texture directly.
                var newTexture = textureItemManager.ReplaceTexture( floorController.FloorTexture, pendingObject, restoreObject, taskConsumedObject );

                if ( restore && originalTexture.IsDefault )
                {
                    textureItemManager.Destroy( originalTexture );
                }
                else
                // hold original texture on stack while hole is populated with new object
                {
                    originalTexture.PendingTexture = true;
                    originalTexture.Parent = null;
                }

                floorController.FloorTexture = newTexture;
                ExecuteItemPlacedCallback( newTexture );
                // clear placement mode after placing
                Mode = PlacementMode.None;

                pendingObject = null;
            }
        }


        /// <summary>
        /// No object is created here; the asset waits in pendingObject until WallClicked or
        /// FloorClicked. Any asset type other than "wall" is treated as a floor texture.
        /// </summary>
        static void PlaceTexture( ArtAssetObject item, bool restore, bool taskConsumed )
        {
            pendingObject = item;
            if ( item.AssetType.ToLower() == "wall" )
            {
                Mode = PlacementMode.WallTexture;
            }
            else
            {
                Mode = PlacementMode.FloorTexture;
            }
            restoreObject = restore;
            taskConsumedObject = taskConsumed;
            
        }
        /// <summary>
        /// Items flagged as Wall, Door or Window wait for a wall click and return null. All other
        /// items are created at once and returned.
        /// </summary>
        public static Object2DController PlaceItem( ArtAssetObject item, bool restore, bool taskConsumed = true)
        {
            Object2DController output = null;
            if ( item.Wall || item.Door || item.Window )
            {
                pendingObject = item;
                restoreObject = restore;
                taskConsumedObject = taskConsumed;
                Mode = PlacementMode.WallItem;
            }
            else
            {
                // Mode is set to Item before positioning so walls are lowered, and it returns to
                // None once the object is placed.
                Mode = PlacementMode.Item;

                // Calculate local position and world location...
                var result = PositionStandardItem( item );
                // Create the object...
                output = Application.SystemServices.SystemManager.CreateObject2D( item, restore, true, taskConsumed );
                // A failed search still applies the fallback position; only a successful one marks
                // the item valid.
                ModifyOrientationPositionAndParent( output, result );
                ExecuteItemPlacedCallback( output );
                // Clear placement mode after placing
                Mode = PlacementMode.None;
                pendingObject = null;

                if ( !result.Success )
                {
                    output.RenderedItem.CheckValidity( false );
                }
                // Navigation is queued for an update only for items placed on the floor right
                // away.
                Application.SystemServices.NavManager.QueueUpdate(output.RenderedObject.UnityGameObject);
            }

            return output;
        }

        private static void ModifyOrientationPositionAndParent( Object2DController controller, Result result)
        {
            // The rendered item is turned to match the current camera orientation, not only its
            // local orientation within the parent.
            int camOrientation = Application.SystemServices.SceneResources.WorldCamera.Orientation;

            controller.Parent = result.Parent;
            controller.RenderedItem.SetLocalOrientation(result.LocalOrientation);
            controller.RenderedItem.WorldPosition = result.WorldLocation;
            controller.RenderedItem.SetCameraOrientation( camOrientation );
            // Valid state is set only when the vacancy search succeeded; callers handle failure
            // through CheckValidity.
            if ( result.Success )
            {
                controller.RenderedItem.SetValid();
            }
        }
        /// <summary>
        /// Invokes every subscriber to the event, then removes the one-shot callback passed to
        /// Place. A second placement without a new callback therefore reaches outside subscribers
        /// only.
        /// </summary>
        private static void ExecuteItemPlacedCallback( Object2DController controller )
        {
            if ( ItemPlacedDelegate != null )
            {
                ItemPlacedDelegate( controller );
            }
            ItemPlacedDelegate -= placementCallback;
            placementCallback = null;
        }

        /// <summary>
        /// Finds a snapped, non-overlapping spot on the clicked side of a wall. It returns a
        /// location for the item's pivot, the wall as parent, and orientation 2 for the exterior or
        /// 0 for the interior.
        /// </summary>
        private static Result PositionWallItem( ArtAssetObject artObj, WallController wallController, bool exterior, RaycastHit rayHit)
        {
            // Add a temp object to attach to the collider.
            LocalGridScript newItemGrid;

            // Exterior
            if ( exterior )
            {
                newItemGrid = wallController.RenderedWall.ExteriorLocalGrid;
            }
            else
            {
                newItemGrid = wallController.RenderedWall.LocalGrid;
            }

            // The temporary box is parented to the grid of the clicked side, so the local
            // coordinates below are relative to that side.
            var tempObj = CreateTempGameObject( artObj.Bounds.ToVector3(), newItemGrid.RenderedObject.UnityGameObject );
            var collider = tempObj.GetComponent<BoxCollider>();

            // Calculate position on the grid plane.
            Vector3 rayHitPositionLocal = newItemGrid.ToLocalPosition( rayHit.point );
            // The hit point is projected onto the grid's movement plane so that its depth lies in
            // the wall surface.
            Vector3 locationLocalOnPlane = newItemGrid.PlaceLocalPointOnMovementPlane( rayHitPositionLocal );

            // Calculate vertical offset for item to be contained in the wall bounding box
            // (In the case that the user touches the wall at the very top)

            var boundsCenter = collider.center;
            Vector3 verticalOffset;
            // According to spreadsheet, this is the start position for windows...
            if ( artObj.Window )
            {
                // In each case the whole vector, including x, is scaled by the normal's z
                // component, which gives the offset's sign.
                verticalOffset = new Vector3(boundsCenter.x, 0f, artObj.SouthOffset/Constants.TilesPerMeter)*newItemGrid.LocalMovementNormal.z;
            }
            else if ( artObj.Door )
            {
                // For example, a door with Bounds.Z of 6 gets a z offset of (6 - 2) / 2 = 2 tiles,
                // converted to meters.
                verticalOffset = new Vector3(boundsCenter.x, 0f, (artObj.Bounds.Z - 2f)/2f / Constants.TilesPerMeter) * newItemGrid.LocalMovementNormal.z;
            }
            else
            {
                // Other wall items are raised by the full height of their box, since the box
                // center is half the bounds.
                verticalOffset = new Vector3( boundsCenter.x, 0,  2 * boundsCenter.z ) * newItemGrid.LocalMovementNormal.z;
            }

            // Subtracting the center's y component pulls the box back so its depth straddles the
            // plane.
            var locationLocalInsideWall = locationLocalOnPlane + verticalOffset - new Vector3(0, boundsCenter.y, 0);

            if ( artObj.Door )
            {
                // Doors always sit at local height zero.
                locationLocalInsideWall.y = 0;
            }

            // The position is snapped with step 1 before the vacancy search starts.
            tempObj.transform.localPosition = newItemGrid.SnapToGrid( locationLocalInsideWall, 1 );

            // Orientation snapping
            ICamera wc = Application.SystemServices.SceneResources.WorldCamera;
            int camOrientation = wc.Orientation;
            float localXTransform = newItemGrid.WorldMovementNormal.x;

            // The box is turned a further -90 degrees when the camera axis and the wall axis
            // differ: orientation 0 or 2 facing a wall whose normal is mostly along x, or 1 or 3
            // facing one that is not.
            if ( ( ( camOrientation == 0 || camOrientation == 2 ) && Mathf.Abs( localXTransform ) > 0.5f )
                 || ( ( camOrientation == 1 || camOrientation == 3 ) && Mathf.Abs( localXTransform ) < 0.5f ) )
            {
                tempObj.transform.Rotate( new Vector3( 0f, -90, 0 ), Space.Self );
            }

            // Get vacancy list and collider list
            var collidersList = GenerateItemColliderList( artObj );

            // Remove parent from list
            if ( artObj.Door || artObj.Window )
            {
                // Doors and windows cut into their own wall, so that wall and any overlapping
                // walls are removed from the obstacles.
                collidersList.Remove( wallController.RenderedObject.UnityGameObject.GetComponent<BoxCollider>() );

                // Remove overlapping walls from the mix
                if ( wallController.WallOverlaps != null )
                {
                    foreach ( var wallOverlap in wallController.WallOverlaps )
                    {
                        collidersList.Remove( wallOverlap.OtherWall.RenderedObject.UnityGameObject.GetComponent<BoxCollider>() );
                    }
                }
            }

            // The world center of the box is recorded before searching and is used as the fallback
            // location.
            Vector3 center = tempObj.GetComponent<BoxCollider>().bounds.center;


            WorldCameraScript worldCameraScript = Application.SystemServices.SceneResources.WorldCamera.Camera.GetComponent<WorldCameraScript>();
            // The search depth grows with zoom; a Zoom of 2 gives 12 * 2 + 12 = 36 passes.
            var maximumPasses = ( Convert.ToInt32( 12f * worldCameraScript.Zoom ) + 12 );

            Result output;
            if ( artObj.Door )
            {
                // Doors only slide along the wall's X axis; other wall items search freely on the
                // grid.
                output = Placement.FindLinearVacant( tempObj, collidersList, newItemGrid, Placement.VectorElement.X, maximumPasses, 1 );
            }
            else
            {
                output = Placement.FindVacant( tempObj, collidersList, newItemGrid, maximumPasses, 1 );
            }

            if ( !output.Success )
            {
                output.WorldLocation = center;
            }


            if ( exterior )
            {
                output.LocalOrientation = 2;
            }
            else
            {
                output.LocalOrientation = 0;
            }

            // Subtracting the rotated collider center turns the box-center location into the
            // item's pivot location.
            output.WorldLocation -= tempObj.transform.TransformDirection( collider.center );
            output.Parent = wallController;

            GameObject.Destroy( tempObj );

            return output;
        }


        /// <summary>
        /// Places a free item where the camera's forward ray hits the World layer, then finds its
        /// parent and orientation by casting down onto the floor. If the camera ray misses, the
        /// result is unsuccessful and has no parent.
        /// </summary>
        private static Result PositionStandardItem( ArtAssetObject artObj )
        {
            Result output;

            // Layer masks are built by shifting 1 by the named layer index.
            int floorLayer = 1 << LayerMask.NameToLayer( "Floor" );
            int worldLayer = 1 << LayerMask.NameToLayer( "World" );

            Transform camTransform = Application.SystemServices.SceneResources.WorldCamera.UnityGameObject.transform;

            var ray = new Ray( camTransform.position, camTransform.forward );

            RaycastHit hit;
            if ( Physics.Raycast( ray, out hit, 500, worldLayer ) )
            {
                var groundObj = hit.transform.gameObject;
                // The object hit is expected to carry a LocalGridScript.
                var localGrid = groundObj.GetComponent<LocalGridScript>();

                Vector3 localPosition = localGrid.ToLocalPosition( hit.point );

                // Move object to best fit location
                var tempObj = CreateTempGameObject( artObj.Bounds.ToVector3(), localGrid.RenderedObject.UnityGameObject );
                var collider = tempObj.GetComponent<BoxCollider>();

                // The box's horizontal center, after rotation, is subtracted so that its footprint
                // is centered on the hit point.
                Vector3 worldOffset = localPosition - tempObj.transform.TransformDirection( new Vector3( collider.center.x, 0, collider.center.z ) );

                tempObj.transform.localPosition = localGrid.SnapToGrid( worldOffset, 1 );

                // Get vacancy list and collider list
                var collidersList = GenerateItemColliderList( artObj );

                WorldCameraScript worldCameraScript = Application.SystemServices.SceneResources.WorldCamera.Camera.GetComponent<WorldCameraScript>();
                // Free items search less deeply than wall items: a Zoom of 2 gives 8 * 2 + 8 = 24
                // passes.
                var maximumPasses = ( Convert.ToInt32( 8f * worldCameraScript.Zoom ) + 8 );


                output = Placement.FindVacant( tempObj, collidersList, maximumPasses, 1 );

                // Without a vacant spot, the snapped offset at the collider's center height is
                // used.
                Vector3 worldPosition = new Vector3( worldOffset.x, collider.center.y, worldOffset.z );
                if ( output.Success )
                {
                    worldPosition = output.WorldLocation;
                }

                // Now that we've got the position, let's clean things up and make sure the object is on the ground
                Vector3 raySpot = new Vector3( worldPosition.x, 1, worldPosition.z );
                // The pivot is computed before the temporary object is destroyed, because its
                // transform and collider are still needed.
                output.WorldLocation = worldPosition - tempObj.transform.TransformDirection( tempObj.GetComponent<BoxCollider>().center );

                GameObject.Destroy( tempObj );

                RaycastHit hit2;
                var ray2 = new Ray( raySpot, Vector3.down );
                // The ray starts 1 unit up and reaches 5 units down to find the floor under the
                // chosen spot.
                if ( Physics.Raycast( ray2, out hit2, 5f, floorLayer ) )
                {
                    var renderedFloor = hit2.transform.gameObject.GetComponent<RenderedFloorScript>();
                    if ( renderedFloor != null )
                    {
                        output.Parent = renderedFloor.Controller;

                        var spaceController = renderedFloor.Controller.Parent as SpaceController;
                        if ( spaceController != null )
                        {
                            // The orientation is the camera's relative to the space, wrapped into
                            // 0–3; camera 1 with a space at 3 gives (1 - 3 + 4) % 4 = 2.
                            int spaceOpposite = ( Application.SystemServices.SceneResources.WorldCamera.Orientation - spaceController.RenderedSpace.LocalOrientation + 4 ) % 4;
                            output.LocalOrientation = spaceOpposite;
                        }
                        else
                        {
                            output.LocalOrientation = Application.SystemServices.SceneResources.WorldCamera.Orientation;
                        }
                    }
                    else
                    {
                        output.Parent = Application.SystemServices.SystemManager.WorldsManager.WorldController;
                        output.LocalOrientation = Application.SystemServices.SceneResources.WorldCamera.Orientation;
                    }
                }
                else
                {
                    // If no floor is below, the item is parented to the world and faces the
                    // camera's orientation.
                    output.Parent = Application.SystemServices.SystemManager.WorldsManager.WorldController;
                    output.LocalOrientation = Application.SystemServices.SceneResources.WorldCamera.Orientation;
                }
            }
            else
            {
                output = new Result();
                output.Success = false;
            }
            return output;
        }


        /// <summary>
        /// Collects the obstacles for the vacancy search. Items only block items with the same Rug
        /// flag, so rugs can lie under furniture. Coffers block everything except rugs, and the
        /// KingsForestCollider is always included.
        /// </summary>
        private static List<BoxCollider> GenerateItemColliderList( ArtAssetObject artObj )
        {
            var systemManager = Application.SystemServices.SystemManager;
            List<BoxCollider> collidersList = new List<BoxCollider>();
            // items
            collidersList.AddRange( GetColliders( systemManager.ItemsManager.Controllers.FindAll( i => i.ToolData.Rug == artObj.Rug ).Cast<BaseController>() ) );
            // tree
            collidersList.AddRange( GetColliders( systemManager.TreeManager.Controllers.Cast< BaseController >() ) );
            // camp
            collidersList.AddRange( GetColliders( systemManager.CampManager.Controllers.Cast< BaseController >() ) );
            // walls
            collidersList.AddRange( GetColliders( systemManager.WallsManager.Controllers.Cast< BaseController >() ) );
            // plots
            collidersList.AddRange( GetColliders( systemManager.PlotsManager.Controllers.Cast< BaseController >() ) );
            // special
            collidersList.AddRange( GetColliders( systemManager.SpecialtyItemManager.Controllers.Cast< BaseController >() ) );
            // terrain
            collidersList.AddRange( GetColliders( systemManager.TerrainManager.Controllers.Cast< BaseController >() ) );
            // coffer
            if ( !artObj.Rug )
            {
                collidersList.AddRange( GetColliders( systemManager.CofferManager.Controllers.Cast<BaseController>() ) );
            }

            // The world controller supplies the KingsForestCollider, which is added after all
            // manager colliders.
            WorldController wc = systemManager.WorldsManager.WorldController;
            
            // add KF boundaries to make sure strays fall back in
            collidersList.Add( wc.KingsForestCollider.BoxCollider );

            return collidersList;
        }

        private static IEnumerable< BoxCollider > GetColliders( IEnumerable< BaseController > controllerList)
        {
            // The selection is lazy; GetComponent runs when AddRange enumerates it. It yields null
            // for any rendered object that has no BoxCollider.
            return controllerList.Select( x => x.RenderedObject.UnityGameObject.GetComponent<BoxCollider>() );
        }


        /// <summary>
        /// Builds a throwaway box matching the item's bounds in meters, from the parent's origin to
        /// the far corner; callers must destroy it.
        /// </summary>
        private static GameObject CreateTempGameObject( Vector3 boundsTiles, GameObject parent )
        {
            var tempObj = new GameObject( "TempPlacementObject" );

            tempObj.transform.parent = parent.transform;

            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localRotation = Quaternion.identity;

            var collider = tempObj.AddComponent<BoxCollider>();

            // The size uses absolute values, then shrinks by Constants.Shrink so items that only
            // touch do not overlap. The center keeps the sign of the bounds.
            var unscaledBounds = boundsTiles/Constants.TilesPerMeter;

            unscaledBounds.x = Mathf.Abs( unscaledBounds.x );
            unscaledBounds.y = Mathf.Abs( unscaledBounds.y );
            unscaledBounds.z = Mathf.Abs( unscaledBounds.z );
            unscaledBounds -= Constants.Shrink;

            // Set bounds
            collider.size = unscaledBounds;
            collider.center = boundsTiles/Constants.TilesPerMeter/2f;

            ICamera wc = Application.SystemServices.SceneResources.WorldCamera;
            // Setting eulerAngles gives world yaw 90 times the camera orientation, replacing the
            // identity local rotation; orientation 3 gives 270 degrees.
            float angle = 90f*wc.Orientation;

            tempObj.transform.eulerAngles = new Vector3( 0, angle, 0 );

            return tempObj;
        }


        /// <summary>
        /// Drops the pending asset without changing Mode or firing any callback.
        /// </summary>
        public static void ClearPendingObject()
        {
            pendingObject = null;
        }

    }
}
