/*
 * Controls a floor: it holds the floor's shape, its texture item and the 2D objects placed on it,
 * and converts to and from a FloorRuntime record. Assigning Shape copies the values into an owned
 * ShapeRuntime, recomputes Bounds and reshapes the rendered floor. Assigning FloorTexture parents
 * the item and loads its first image onto the rendered floor. GetData also stamps the shape with
 * this floor's Id and storage class, and SetData restores ids, shape and state and resets the
 * interactive state to NotSelected.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Sugar.Common;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Items.Specialty.TextureItem;

namespace Sugar.WorldObjects.Floors
{
    public class FloorController : BaseController, IGameData<FloorRuntime>
    {
        ShapeRuntime shape;
        public ShapeRuntime Shape
        {
            get { return shape; }
            set
            {
                // The FloorRuntime constructor reaches this setter before any shape exists, so one
                // is created here.
                if (shape == null)
                {
                    shape = new ShapeRuntime();
                }
                // never overwrite an established id
                if (value.Id != 0)
                {
                    shape.Id = value.Id;
                }
                // Values are copied into the owned shape instead of keeping the incoming object.
                shape.Height = value.Height;
                shape.Left = value.Left;
                shape.Top = value.Top;
                shape.Width = value.Width;
                
                // Width maps to x and Height to z, each scaled by Constants.TilesPerMeter, and y
                // stays 0; a 4 by 3 shape gives (4, 0, 3) times that constant.
                Bounds = new Vector3(shape.Width * Constants.TilesPerMeter, 0, shape.Height * Constants.TilesPerMeter);
                // The rendered floor may not be attached yet, but Bounds is still kept up to date.
                if (RenderedFloor != null)
                {
                    RenderedFloor.SetShape(shape);
                }
            }
        }

        private TextureItemController floorItem;
        public TextureItemController FloorTexture
        { 
            get { return floorItem; }
            set
            { 
                floorItem = value;
                floorItem.Parent = this;
                SetFloorTexture(value);
            }
        }

        public List<Object2DController> Object2Ds
        {
            get
            {
                return object2Ds;
            }
        }

        readonly List<Object2DController> object2Ds = new List<Object2DController>();

        public FloorController()
        {
            shape = new ShapeRuntime();
            shape.Id = Application.SystemServices.PlayerService.GenerateId();
            shape.ParentId = Id;
            shape.ParentType = StorageClass;
        }

        public FloorController(FloorRuntime data)
        {
            SetData(data);
        }

        public RenderedFloorScript RenderedFloor
        {
            get { return RenderedObject as RenderedFloorScript; }
            set { RenderedObject = value; }
        }       

        void SetFloorTexture(TextureItemController controller)
        {
            var renderSize = new Vector2(controller.Bounds.x, controller.Bounds.y);

            // Skipped in unit tests. Otherwise the texture item needs at least one image, because
            // First throws on an empty list, and RenderedFloor must be set.
            if (!Application.UnitTest){
                ITextureRepository repo = Application.SystemServices.Repositories.TextureRepository;
                Texture floorTexture = repo.GetTexture(controller.ToolData.Images.First().FileId).SourceTexture;
                floorTexture.anisoLevel = 5;
                RenderedFloor.SetTexture(floorTexture, renderSize);
            }
        }

        public override void AddChild(BaseController child)
        {
            Object2DController ch = child as Object2DController;
            // Texture items are kept out of Object2Ds. There is no duplicate check, so adding the
            // same object twice lists it twice.
            if (ch != null && !(child is TextureItemController))
            {
                Object2Ds.Add(ch);
            }
        }

        public override void RemoveChild(BaseController child)
        {
            Object2DController ch = child as Object2DController;
            if (ch != null && !(child is TextureItemController))
            {
                Object2Ds.Remove(ch);
            }
        }
        protected override void ClickHandler(object sender)
        {
            string gameSubState = Application.SystemServices.GlobalData.GameSubState.Current;
            // Clicking the floor while placing, or while no substate is set, clears any other
            // selection.
            if (gameSubState == "D_Place" || gameSubState=="NotSet")
            {
                if (Application.SystemServices.GlobalData.SelectedItem != this)
                {
                    Application.SystemServices.GlobalData.SetSelectedItem(null);
                }

            }
        }

        // called whenever the transform parent changes
        protected override void SetParent(Transform newParent)
        {
            base.SetParent(newParent);
            // Keeps the floor unrotated relative to its new parent.
            RenderedObject.UnityGameObject.transform.localRotation = Quaternion.identity;
        }

        #region IGameData<FloorRuntime> implementation

        public FloorRuntime GetData()
        {
            FloorRuntime data = new FloorRuntime();
            data.Id = Id;
            if (Parent != null)
            {
                data.ParentId = Parent.Id;
                data.ParentType = Parent.StorageClass;
            }
            data.LocalPosition = RenderedObject.LocalPosition;
            if (floorItem != null)
            {
                data.FloorItemId = floorItem.Id;
            }
            if (Shape != null)
            {
                data.Shape = Shape;
                data.ShapeId = Shape.Id;

                // The live shape is also restamped, so its parent link follows this floor's
                // current Id.
                Shape.ParentId = Id;
                Shape.ParentType = StorageClass;
            }
            data.State = State.Current;

            return data;
        }

        public void SetData(FloorRuntime data)
        {
            if (data != null)
            {
                ParentId = data.ParentId;
                ParentType = data.ParentType;
                Id = data.Id;
                Shape = data.Shape;
                // Initialize is used rather than Set; on the State class this skips
                // NewStateEnteredCommand.
                State.Initialize(data.State);
                InteractiveState.Initialize("NotSelected");
            }
        }

        #endregion
    }
}
