using System.Collections.Generic;
using Sugar.Common;
using Sugar.WorldObjects;
using UnityEngine;
using Xunit;

namespace Sugar.Tests
{
    public class WorldObjectTests
    {
        const float Tile = 1f / 11f;

        // A floor grid 4 x 4 m (44 tiles) at (10, 0, 10), as RenderedFloorFactory sets one up.
        static LocalGridScript Floor()
        {
            var grid = new GameObject("Floor").AddComponent<LocalGridScript>();
            grid.transform.position = new Vector3(10, 0, 10);
            grid.MovementFace = CubemapFace.PositiveY;
            grid.MovementBounds = new Vector3(44, 0, 44);
            return grid;
        }

        // An item of 2 x 2 tiles whose box starts at its pivot, shrunk as ItemPlacement's probe is.
        static GameObject Item(Vector3 pivot)
        {
            var item = new GameObject("Item");
            var box = item.AddComponent<BoxCollider>();
            box.size = new Vector3(2, 2, 2) * Tile - Constants.Shrink;
            box.center = new Vector3(1, 1, 1) * Tile;
            item.transform.position = pivot;
            return item;
        }

        [Fact]
        public void MovedItemSnapsToTheGridAndAnOverlappingSpotIsRefused()
        {
            var grid = Floor();
            var dropped = new Vector3(11.04f, 0, 11.3f);
            var snapped = grid.ToWorldPosition(grid.SnapToGrid(grid.ToLocalPosition(dropped), 1));
            Assert.Equal(10 + 11 * Tile, snapped.x, 4);
            Assert.Equal(10 + 14 * Tile, snapped.z, 4);

            var blocker = Item(snapped).GetComponent<BoxCollider>();
            var moved = Item(snapped);
            var result = Placement.FindVacant(moved, new List<BoxCollider> { blocker }, grid, 10, 1);
            Assert.True(result.Success);
            var spot = new Bounds(result.WorldLocation, moved.GetComponent<BoxCollider>().bounds.size);
            Assert.False(spot.Intersects(blocker.bounds));
            Assert.Equal(2 * Tile, Vector3.Distance(spot.center, moved.GetComponent<BoxCollider>().bounds.center), 4);
        }

        [Fact]
        public void ASpotOffTheGridOrWithNoRoomLeftIsRefused()
        {
            var grid = Floor();
            var nearEdge = Item(new Vector3(13.95f, 0, 12));
            Assert.Equal(Rectangle.BoundsCheck.PartiallyInside, grid.CheckAgainstBounds(nearEdge.GetComponent<BoxCollider>().bounds));

            var everything = new GameObject("Rock").AddComponent<BoxCollider>();
            everything.center = new Vector3(12, 0, 12);
            everything.size = new Vector3(4, 1, 4);
            var result = Placement.FindVacant(Item(new Vector3(12, 0, 12)), new List<BoxCollider> { everything }, grid, 30, 1);
            Assert.False(result.Success);
        }
    }
}
