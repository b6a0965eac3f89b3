using System.Collections.Generic;
using System.Linq;
using Sugar.WorldObjects;
using UnityEngine;

namespace Sugar.Common.Serialization
{
    /// <summary>
    /// Finds where a new room goes: as near as it can to where the camera looks, on the rooms' two-tile grid,
    /// inside the world and clear of other rooms, camps, plots, scenery and the King's forest.
    /// </summary>
    public static class RoomPlacement
    {
        private const int StepTiles = 2;

        /// <summary>
        /// Size is the room's width and depth in metres (wall centre to wall centre). The location is where the
        /// room's origin (its south-west corner) goes; on failure it is the first spot tried.
        /// </summary>
        public static Placement.Result PositionRoom(Vector2 size)
        {
            var systemManager = Application.SystemServices.SystemManager;
            var world = systemManager.WorldsManager.WorldController;
            var grid = world.RenderedObject.LocalGrid;

            // The room with its walls, shrunk so that a neighbour sharing a wall only touches it.
            var extent = new Vector3(size.x + Constants.WallDepth, Constants.WallHeight, size.y + Constants.WallDepth) - Constants.Shrink;
            var originToCenter = new Vector3(size.x / 2, Constants.WallHeight / 2, size.y / 2);
            var look = grid.ToLocalPosition(Application.SystemServices.SceneResources.WorldCamera.Position);
            var origin = grid.SnapToGrid(new Vector3(look.x - size.x / 2, 0, look.z - size.y / 2), StepTiles);
            var start = new Bounds(grid.ToWorldPosition(origin + originToCenter), extent);

            var obstacles = systemManager.BuildModeManager.RoomManager.Controllers.Cast<BaseController>()
                .Concat(systemManager.CampManager.Controllers)
                .Concat(systemManager.PlotsManager.Controllers)
                .Concat(systemManager.SpecialtyItemManager.Controllers)
                .Concat(systemManager.TerrainManager.Controllers)
                .Concat(systemManager.TreeManager.Controllers)
                .Select(c => c.RenderedObject.BoxCollider)
                .ToList();
            obstacles.Add(world.KingsForestCollider.BoxCollider);

            int retries = Mathf.CeilToInt(Mathf.Max(Mathf.Abs(world.Bounds.x), Mathf.Abs(world.Bounds.z)) / StepTiles);
            var result = Placement.FindVacant(start, obstacles, grid, retries, StepTiles);
            result.WorldLocation = grid.ToWorldPosition(grid.ToLocalPosition(result.WorldLocation) - originToCenter);
            return result;
        }
    }
}
