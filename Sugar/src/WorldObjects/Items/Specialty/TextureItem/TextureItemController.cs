/*
 * Controls a texture placed on a wall or floor. It tracks which slot of its parent it fills, runs
 * the Preview and Normal states and the selection toggling, and converts to and from
 * TextureItemRuntime records. Entering Normal adds prestige and can complete a room task once. The
 * default textures "floor0011" and "wall0010" skip preview, don't count toward tasks and can't be
 * selected by clicking.
 */
using System;
using Sugar.Commands;
using Sugar.Tasks.RoomTasks;
using Sugar.WorldObjects.Floors;
using Sugar.WorldObjects.Walls;

namespace Sugar.WorldObjects.Items.Specialty.TextureItem
{
    public class TextureItemController : Object2DController, IGameData<TextureItemRuntime>
    {
        /// <summary>
        /// These two names match the defaults that TextureItemManager puts back when a texture is
        /// sold or stored.
        /// </summary>
        public bool IsDefault
        {
            get { return (ToolData.Name == "floor0011" || ToolData.Name == "wall0010"); }
        }

        /// <summary>
        /// True only when the parent is a wall and that wall's interior texture has this texture's
        /// id; IsExteriorWallTexture and IsFloorTexture check the other slots the same way.
        /// </summary>
        public bool IsInteriorWallTexture
        {
            get
            {
                var isInteriorTexture = false;

                var wallController = Parent as WallController;
                if ((wallController != null) && (wallController.InteriorTexture.Id == Id))
                {
                    isInteriorTexture = true;
                }


                return isInteriorTexture;
            }
        }

        public bool IsExteriorWallTexture
        {
            get
            {
                var isExteriorTexture = false;

                var wallController = Parent as WallController;
                if ((wallController != null) && (wallController.ExteriorTexture.Id == Id))
                {
                    isExteriorTexture = true;
                }


                return isExteriorTexture;
            }
        }

        public bool IsFloorTexture
        {
            get
            {
                var isFloorTexture = false;

                var floortController = Parent as FloorController;
                if ((floortController != null) && (floortController.FloorTexture.Id == Id))
                {
                    isFloorTexture = true;
                }

                return isFloorTexture;
            }
        }

        public TextureItemController()
        {
        }

        public TextureItemController(TextureItemRuntime data)
            : this()
        {
            SetData(data);
        }

        public bool PendingTexture { get; set; }

        protected override void InteractiveStateChangeHandler(Object sender)
        {
            base.InteractiveStateChangeHandler(sender);

            // In Design mode, selecting a texture in Normal state switches the sub-state to
            // "D_Place", and deselecting it resets the sub-state to "NotSet".
            switch(InteractiveState.Current)
            {
            case "Selected":
                    {
                    if ((State.Current == "Normal") &&
                        Application.SystemServices.GlobalData.GameState.Current == "Design")
                    {
                        Application.SystemServices.GlobalData.GameSubState.Set("D_Place");
                    }
                    break;
                }
            case "NotSelected":
                {
                    if (Application.SystemServices.GlobalData.GameState.Current == "Design")
                    {
                        Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Default textures go straight to Normal; all others start in Preview.
        /// </summary>
        protected override void CreatedHandler(object sender)
        {
            if (IsDefault)
            {
                State.Set("Normal");
            }
            else
            {
                State.Current = "Preview";
            }
        }

        protected override void NewStateEnteredHandler(Object sender)
        {
            switch (State.Current)
            {
                case "Preview":
                    {
                        // Entering Preview selects this texture and sets the matching sub-state.
                        Application.SystemServices.GlobalData.SetSelectedItem(this);
                        Application.SystemServices.GlobalData.GameSubState.Set("Preview");
                        return;
                    }

                case "Normal":
                    {
                        // Prestige grows by the texture's Quality each time the Normal state is
                        // entered.
                        Application.SystemServices.GlobalData.AddPrestige(ToolData.Quality);

                        var evalArgs = new RoomObjectiveEvalArgs();
                        evalArgs.Price = ToolData.Price;
                        evalArgs.Quality = ToolData.Quality;
                        evalArgs.Currency = ToolData.Currency;
                        evalArgs.Category = ToolData.Category;
                        evalArgs.Subcategory = ToolData.Subcategory;

                        // The space id stays 0 when there is no parent or no "Space" is found.
                        var spaceControllerId = 0;
                        if (Parent != null)
                        {
                            var space = FindByParentType("Space");
                            if (space != null)
                            {
                                spaceControllerId = space.Id;
                            }
                        }

                        // Default textures and textures that already completed a task are never
                        // checked, so one texture can complete a room task at most once.
                        if (IsDefault == false && TaskConsumed == false)
                        {
                            var complete = Application.SystemServices.SystemManager.TasksManager.CheckForRoomTaskCompletion(evalArgs, spaceControllerId, this);

                            // Only take away a point once for this individual texture
                            if (complete)
                            {
                                TaskConsumed = true;
                            }
                        }
                        return;
                    }

                default:
                    {
                        return;
                    }
            }
        }

        protected override void ClickHandler(object sender)
        {
            // Works as a toggle: with nothing selected, a click selects this texture unless it is
            // a default; with anything selected, even another item, a click clears the selection.
            if (Application.SystemServices.GlobalData.SelectedItem == null)
            {
                if (IsDefault == false)
                {
                    Application.SystemServices.GlobalData.SetSelectedItem(this);
                }
            }
            else
            {
                Application.SystemServices.GlobalData.SetSelectedItem(null);
            }
        }

        public TextureItemRuntime GetData()
        {
            // Builds a new snapshot on each call; ParentType is read from Parent, so the texture
            // must have a parent when saved.
            return new TextureItemRuntime(ToolData.Name)
            {
                Id = Id,
                ParentId = ParentId,
                ParentType = Parent.StorageClass,
                State = State.Current,
                InteractiveState = InteractiveState.Current,
                LocalPosition = RenderedObject.LocalPosition,
                LocalOrientation = RenderedItem.GetLocalOrientation(),
                Immutable = Immutable,
                PlotObject = PlotObject,
                TaskConsumed = TaskConsumed
            };
        }

        /// <summary>
        /// A null record is ignored. Otherwise the art data is looked up by the lowercased name,
        /// and both states are rebuilt with this controller's commands so their handlers fire.
        /// </summary>
        public void SetData(TextureItemRuntime data)
        {
            if (data != null)
            {
                ToolData = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];
                Bounds = ToolData.Bounds.ToVector3();
                Id = data.Id;
                ParentId = data.ParentId;
                ParentType = data.ParentType;
                TaskConsumed = data.TaskConsumed;

                State = new State(data.State, StateChangeCommand, NewStateEnteredCommand);
                InteractiveState = new State(data.InteractiveState, InteractiveStateChangeCommand);
            }
        }
    }
}
