using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.WorldObjects.Spaces;
using UnityEngine;

namespace Sugar.WorldObjects.BuildMode.Rooms
{
    /// <summary>
    /// The editable copy of a space in build mode: one partition per wall and a corner where two meet, laid out
    /// in the room's own frame (origin at the south-west corner, north along +z, east along +x). Dragging a
    /// partition resizes the room, and the growth is priced on top of the base cost.
    /// </summary>
    public class RoomController : BaseController
    {
        public static RoomController SelectedRoom { get; set; }

        public SpaceController SpaceController { get; private set; }

        public RenderedRoomScript RenderedRoom
        {
            get { return RenderedObject as RenderedRoomScript; }
            set { RenderedObject = value; }
        }

        public List<PartitionController> Partitions { get; private set; }
        public PartitionController SouthPartition { get { return GetPartition("s"); } }
        public PartitionController EastPartition { get { return GetPartition("e"); } }
        public PartitionController WestPartition { get { return GetPartition("w"); } }

        public GameObject NWCorner { get; private set; }
        public GameObject NECorner { get; private set; }
        public GameObject SECorner { get; private set; }
        public GameObject SWCorner { get; private set; }

        public string RoomName { get { return SpaceController.Name; } }

        /// <summary>
        /// The price of the room itself (0 for a room already built); Cost adds the price of any growth.
        /// </summary>
        public int BaseCost { get; set; }
        public int Cost { get; set; }

        /// <summary>
        /// Farthest a partition may be dragged from the opposite one, in tiles; 0 or less means no limit.
        /// </summary>
        public int MaximumWallDistanceTiles { get; set; }

        public bool Selected { get; private set; }

        public RoomController(SpaceController spaceController)
        {
            SpaceController = spaceController;
            Partitions = new List<PartitionController>();
        }

        public PartitionController GetOppositePartition(string direction)
        {
            switch (direction.ToLower())
            {
                case "n": return GetPartition("s");
                case "s": return GetPartition("n");
                case "e": return GetPartition("w");
                default: return GetPartition("e");
            }
        }

        private PartitionController GetPartition(string direction)
        {
            return Partitions.FirstOrDefault(p => p.Direction.ToLower() == direction);
        }

        /// <summary>
        /// Corners come first, since each partition looks up its adjacent corners when it is made. A partition sits
        /// on its wall's centre line with its local +z pointing into the room; the south and west ones are anchored
        /// (they hold the room's origin, so moving them moves the room).
        /// </summary>
        public void CreatePartitionsAndCorners()
        {
            float width = SpaceController.Shape.Width;
            float depth = SpaceController.Shape.Height;
            SWCorner = CreateCorner("SWCorner", Vector3.zero);
            SECorner = CreateCorner("SECorner", new Vector3(width, 0, 0));
            NWCorner = CreateCorner("NWCorner", new Vector3(0, 0, depth));
            NECorner = CreateCorner("NECorner", new Vector3(width, 0, depth));

            var partitionManager = Application.SystemServices.SystemManager.BuildModeManager.PartitionManager;
            foreach (var wall in SpaceController.Walls)
            {
                var partition = partitionManager.Create(wall, this);
                var partitionTransform = partition.RenderedObject.UnityGameObject.transform;
                partitionTransform.SetParent(RenderedRoom.transform, false);
                switch (wall.Direction.ToLower())
                {
                    case "s":
                        partitionTransform.localPosition = new Vector3(width / 2, 0, 0);
                        partitionTransform.localRotation = Quaternion.identity;
                        partition.Anchored = true;
                        break;
                    case "n":
                        partitionTransform.localPosition = new Vector3(width / 2, 0, depth);
                        partitionTransform.localRotation = Quaternion.Euler(0, 180, 0);
                        break;
                    case "w":
                        partitionTransform.localPosition = new Vector3(0, 0, depth / 2);
                        partitionTransform.localRotation = Quaternion.Euler(0, 90, 0);
                        partition.Anchored = true;
                        break;
                    case "e":
                        partitionTransform.localPosition = new Vector3(width, 0, depth / 2);
                        partitionTransform.localRotation = Quaternion.Euler(0, 270, 0);
                        break;
                }
                Partitions.Add(partition);
            }
        }

        private GameObject CreateCorner(string name, Vector3 localPosition)
        {
            var corner = new GameObject(name);
            corner.layer = LayerMask.NameToLayer("Ignore Raycast");
            corner.transform.SetParent(RenderedRoom.transform, false);
            // A wall-depth square centred on the point where the two walls meet.
            corner.transform.localPosition = localPosition - new Vector3(Constants.WallDepth, 0, Constants.WallDepth) / 2;
            var meshRenderer = corner.AddComponent<MeshRenderer>();
            meshRenderer.material = new Material(Shaders.OrderedUnlitTexture);
            meshRenderer.material.mainTexture = Resources.Load<Texture2D>("InactiveWallTexture");
            meshRenderer.material.renderQueue = RenderOrders.BuildMode.UnselectedPartition;
            Utility.AddMesh(corner, Constants.WallDepth);
            return corner;
        }

        /// <summary>
        /// A partition moved outward by amount metres (inward when negative); vectorAmount is the same along the
        /// room's x or z axis. The north or east side moves out in the room's frame: the moved partition itself,
        /// or, when an anchored one moved, the opposite one (the caller then moves the whole room back so that
        /// side stays put in the world). The two sides across lengthen and recentre, with the corners following.
        /// </summary>
        public void PartitionMoved(PartitionController partition, float amount, Vector3 vectorAmount, bool anchored)
        {
            string direction = partition.Direction.ToLower();
            bool alongZ = direction == "n" || direction == "s";

            var farSide = anchored ? GetOppositePartition(direction) : partition;
            farSide.RenderedObject.UnityGameObject.transform.localPosition += vectorAmount;
            foreach (var side in alongZ ? new[] { GetPartition("w"), GetPartition("e") } : new[] { GetPartition("s"), GetPartition("n") })
            {
                side.AdjustLength(amount);
                side.RenderedObject.UnityGameObject.transform.localPosition += vectorAmount / 2;
                side.RenderedPartition.UpdateMesh();
            }
            foreach (var corner in alongZ ? new[] { NWCorner, NECorner } : new[] { NECorner, SECorner })
            {
                corner.transform.localPosition += vectorAmount;
            }

            RenderedRoom.AdjustAll();
            RenderedRoom.RoomShifted(vectorAmount, anchored);
            Application.SystemServices.SystemManager.BuildModeManager.PartitionManager.PartitionDragged(partition, Constants.ToTiles(amount));
        }

        /// <summary>
        /// Growth costs the balancing's CostPerTile a tile of new floor, times its RoomCountModifier for each room the
        /// castle already has, rounded down to a multiple of 10; shrinking refunds nothing.
        /// </summary>
        public void UpdateCost()
        {
            var misc = Application.SystemServices.Repositories.Balancing.MiscConfig;
            int rooms = Application.SystemServices.SystemManager.SpacesManager.Controllers.Count;
            float multiplier = Mathf.Pow(misc.RoomCountModifier, rooms - 1);
            Cost = BaseCost + Mathf.RoundToInt(RenderedRoom.ExpansionArea * misc.CostPerTile * multiplier) / 10 * 10;
        }

        public string GetCostAsText()
        {
            return string.Format("{0:n0}", Cost);
        }

        /// <summary>
        /// Select and Deselect act only on a change, so the rendered room's collider grows and shrinks in pairs.
        /// </summary>
        public void Select(bool validLocation = true)
        {
            if (Selected)
            {
                return;
            }
            Selected = true;
            SelectedRoom = this;
            Partitions.ForEach(p => p.RenderedPartition.Select());
            RenderedRoom.Select(validLocation);
            RenderedRoom.ShadeRest();
        }

        public void Deselect()
        {
            if (!Selected)
            {
                return;
            }
            Selected = false;
            Partitions.ForEach(p => p.RenderedPartition.Deselect());
            RenderedRoom.Deselect();
            RenderedRoom.ShadeRest();
        }

        public void Rotate(float degrees, bool initializing)
        {
            RenderedRoom.Rotate(degrees, initializing);
        }

        /// <summary>
        /// Works out again which stretches of this room's walls lie along walls of other rooms (and their doors),
        /// refreshes the other walls' view of the same, and has the walls re-rendered around the shared parts.
        /// </summary>
        public void UpdateCollinearity()
        {
            Partitions.ForEach(p => p.ClearSharedEdges());
            foreach (var partition in Partitions)
            {
                var collinear = partition.RenderedPartition.GetCollinearPartitions();
                partition.WallController.WallOverlaps = partition.RenderedPartition.FindWallOverlaps(collinear);
                partition.WallController.DoorOverlaps = partition.RenderedPartition.FindDoorOverlaps(collinear);
                foreach (var other in collinear)
                {
                    other.WallController.WallOverlaps = other.RenderedPartition.FindWallOverlaps();
                }
                partition.WallController.RenderedWall.UpdateNeeded(true);
            }
        }

        /// <summary>
        /// Lays the space's walls and floor out again from its shape.
        /// </summary>
        public void RedrawSpace()
        {
            SpaceController.Redraw();
        }

        public override string ToString()
        {
            return RoomName;
        }
    }
}
