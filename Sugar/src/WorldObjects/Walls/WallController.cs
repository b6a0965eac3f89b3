/*
 * Controls one wall of a space: the windows, doors and other wall-mounted items attached to it,
 * its length and compass direction, and its interior and exterior textures. Child items are sorted
 * into lists by their tool flags, and adding or removing a door marks the rendered wall for
 * update. Door overlaps are computed against the walls listed in WallOverlaps. DoorsUpdated
 * refreshes them on this wall and on each overlapping wall, so both sides agree. State round-trips
 * through WallRuntime, with textures referenced by item id.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.WorldObjects.Spaces;
using UnityEngine;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Items;
using Sugar.Common;
using Sugar.WorldObjects.Items.Specialty.TextureItem;

namespace Sugar.WorldObjects.Walls
{
    public class WallController : BaseController, IGameData<WallRuntime>
    {
        private TextureItemController interiorTexture;
        private TextureItemController exteriorTexture;

        public List<ShapeRuntime> DoorWays { get; set; }

        public List<ItemController> Doors { get; set; }

        public List<WallOverlap> WallOverlaps { get; set; }

        public List<DoorOverlap> DoorOverlaps { get; set; }

        public WallController SharedStartSource { get; set; }

        public WallController SharedEndSource { get; set; }

        public List<ItemController> Windows { get; set; }

        public List<ItemController> WallItems { get; set; }

        /// <summary>
        /// Null when the parent is not a SpaceController.
        /// </summary>
        public SpaceController Space
        {
            get { return Parent as SpaceController; }
        }

        public TextureItemController InteriorTexture
        {
            get { return interiorTexture; }
            set
            {
                // Assigning a texture makes this wall its parent and applies it to the inside or
                // outside face. The value must be non-null because its Parent is set straight
                // away.
                interiorTexture = value;
                interiorTexture.Parent = this;
                SetWallTexture(value, true);
            }
        }

        public TextureItemController ExteriorTexture
        {
            get { return exteriorTexture; }
            set
            {
                exteriorTexture = value;
                exteriorTexture.Parent = this;
                SetWallTexture(value, false);
            }
        }

        public float Length { get; private set; }

        public string Direction { get; set; }

        public RenderedWallScript RenderedWall
        {
			get { return RenderedObject as RenderedWallScript; }
            set { RenderedObject = value; }
        }

		public WallController() : base()
		{
			Windows = new List<ItemController>();
			Doors = new List<ItemController>();
			WallItems = new List<ItemController>();
		}

        public WallController(WallRuntime data) : this()
        {
            SetData(data);
        }

		protected override void ClickHandler(object sender)
		{
			// In the "Normal" game state a click on a wall only clears the selection; in other
			// states the base click handling runs.
			if (Application.SystemServices.GlobalData.GameState.Current == "Normal")
			{
				Application.SystemServices.GlobalData.SetSelectedItem(null);
			}
			else
			{
				base.ClickHandler(sender);
			}
			
		}

        public WallRuntime GetData()
        {
            var data = new WallRuntime();
            data.Id = Id;
            data.State = State.Current;
            data.Direction = Direction;
            if (Parent != null)
            {
                data.ParentId = Parent.Id;
                data.ParentType = Parent.StorageClass;
            }
            data.LocalPosition = RenderedObject.LocalPosition;
            data.Length = Length;
            // Both textures must be assigned before saving, since their ids are read directly.
            data.ExteriorItemId = ExteriorTexture.Id;
            data.InteriorItemId = InteriorTexture.Id;
            return data;
        }

        public void SetData(WallRuntime data)
        {
            if (data != null)
            {
                ParentId = data.ParentId;
                ParentType = data.ParentType;
                Id = data.Id;
                Length = data.Length;
                // Copies the saved doorways into a new list, so later edits to DoorWays do not
                // change the runtime data's list.
                DoorWays = new List<ShapeRuntime>(data.DoorWays);
                State.Current = data.State;
                Direction = data.Direction;
                State.Initialize(data.State);
                InteractiveState.Initialize("NotSelected");
            }
        }

        public override void AddChild(BaseController child)
        {
            // Only item children are kept. The tool flags are tested in the order window, door,
            // wall, so an item with several flags lands only in the first matching list, and an
            // item already present is not added again.
            if (child == null || !(child is ItemController)) return;
            var controller = child as ItemController;
            if (controller.ToolData.Window && !Windows.Contains(controller))
            {
                Windows.Add(child as ItemController);
            }
            else if (controller.ToolData.Door && !Doors.Contains(controller))
            {
                Doors.Add(child as ItemController);
                // The rendered wall is marked for update with true, and the door's drag script is
                // pointed at this door and this wall.
                RenderedWall.UpdateNeeded(true);
                DraggableDoorScript script = controller.RenderedObject.UnityGameObject.GetComponent<DraggableDoorScript>();
                script.DoorItemController = controller;
                script.WallController = this;
            }
            else if (controller.ToolData.Wall && !WallItems.Contains(controller))
            {
                WallItems.Add(child as ItemController);
            }
        }

        public override void RemoveChild(BaseController child)
        {
            if (child == null || !(child is ItemController)) return;
            var controller = child as ItemController;
            // Removal tests the same flags in the same order as AddChild, so an item is removed
            // from the list it was added to.
            if (controller.ToolData.Window)
            {
                Windows.Remove(child as ItemController);
            }
            else if (controller.ToolData.Door)
            {
                Doors.Remove(child as ItemController);
                RenderedWall.UpdateNeeded(true);
            }
            else if (controller.ToolData.Wall)
            {
                WallItems.Remove(child as ItemController);
            }
        }

		protected override void StateChangeHandler(object sender)
		{
			switch (this.State.Current)
			{
				case "Normal":
					break;
				case "Preview":
					break;
			}
		}

        public void SetLength(float length)
        {
            Length = length;
            // Unlike a door change, a length change marks the update with false, then rebuilds the
            // wall's local grids.
            RenderedWall.UpdateNeeded(false);
            RenderedWall.UpdateLocalGrids();
        }

        public void Raise()
        {
            RenderedWall.Raise();
        }

        public void Collapse()
        {
            RenderedWall.Collapse();
        }

        private void SetWallTexture(TextureItemController controller, bool isInterior)
        {
            var bounds = new Vector2(controller.Bounds.x, controller.Bounds.y);
            // Texture loading and rendering are skipped in unit tests. Otherwise the texture comes
            // from the first image of the item's tool data, with anisotropic filtering set to
            // level 5.
            if (!Application.UnitTest)
            {
                var textureRepo = Application.SystemServices.Repositories.TextureRepository;
                Texture texture =
                    textureRepo.GetTexture(controller.ToolData.Images.First().FileId).SourceTexture;
                texture.anisoLevel = 5;

                RenderedWall.SetTexture(texture, bounds, isInterior);
            }
        }

        public List<DoorOverlap> FindDoorOverlaps()
        {
            List<DoorOverlap> overlaps = new List<DoorOverlap>();
            if (WallOverlaps != null)
            {
                // Only doors on walls that overlap this one are considered, doors marked
                // InvalidLocation are skipped, and only overlaps of positive length are kept. An
                // unset WallOverlaps gives an empty list.
                var wallControllers = WallOverlaps.Select(o => o.OtherWall);
                foreach (var otherWall in wallControllers)
                {
                    var wallDoors = otherWall.Doors.Where(d => !d.InvalidLocation);
                    foreach (var otherDoor in wallDoors)
                    {
                        var dOverlap = FindDoorOverlap(otherDoor, otherWall);
                        if (dOverlap.Length > 0)
                        {
                            overlaps.Add(dOverlap);
                        }
                    }
                }
            }
            return overlaps;
        }

        private DoorOverlap FindDoorOverlap(ItemController door, WallController otherWallController)
        {
            // The door's x bound, converted to meters and negated, is passed as its z extent, and
            // this wall is measured by its interior length.
            float doorZ = -door.Bounds.x.ToMeters();
            Overlap co = Utility.FindOverlap(RenderedObject.UnityGameObject.gameObject.transform,
                Length.ToInteriorLength(), door.RenderedObject.UnityGameObject.transform, doorZ, true);
            var dO = new DoorOverlap(co, door, otherWallController);
            return dO;
        }

        public void DoorsUpdated()
        {
            // This wall's overlaps are recomputed first, then each overlapping wall recomputes its
            // own, since overlaps are checked from both walls' sides.
            DoorOverlaps = FindDoorOverlaps();
            if (WallOverlaps != null)
            {
                var otherWallControllers = WallOverlaps.Select(o => o.OtherWall);
                foreach (WallController controller in otherWallControllers)
                {
                    var otherDoorOverlaps = controller.FindDoorOverlaps();
                    controller.DoorOverlaps = otherDoorOverlaps;
                }
            }
        }
        public override string ToString()
        {
            // Formats as the parent space's text, a dash, and the direction.
            return string.Format("{0} - {1}", Space, Direction);
        }
    }
}
