using Sugar.Common;
using Sugar.UI;
using Sugar.WorldObjects.BuildMode.Partitions;
using Sugar.WorldObjects.BuildMode.Rooms.Components;
using Sugar.WorldObjects.Worlds;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.BuildMode.Rooms
{
    /// <summary>
    /// Game object for a rendered room.
    /// </summary>
    public class RenderedRoomScript : RenderedObjectScript, IDragHandler, IScrollHandler, IPointerClickHandler
    {
        /// <summary>
        /// The room controller.
        /// </summary>
        public RoomController RoomController { get; set; }

        /// <summary>
        /// Total area of the current room.
        /// </summary>
        public float CurrentArea { get { return this.currentAreaScript.Size.x * this.currentAreaScript.Size.y; } }

        /// <summary>
        /// Total area of the original room.
        /// </summary>
        public float OriginalArea { get { return this.originalAreaScript.Size.x * this.originalAreaScript.Size.y; } }

        /// <summary>
        /// Total area of the unchanged room.
        /// </summary>
        public float UnchangedArea { get { return this.unchangedAreaScript.Size.x * this.unchangedAreaScript.Size.y; } }

        /// <summary>
        /// Total area of the expansion.
        /// </summary>
        public float ExpansionArea { get { return this.CurrentArea - this.UnchangedArea; } }

        /// <summary>
        /// Total area of the contraction.
        /// </summary>
        public float ContractionArea { get { return this.OriginalArea - this.UnchangedArea; } }

        /// <summary>
        /// The anchor change that corresponds to the net changes since room selection.
        /// </summary>
        public Vector3 AnchorChange;

        /// <summary>
        /// The current room area component.
        /// </summary>
        private CurrentAreaScript currentAreaScript;

        /// <summary>
        /// The original room area component.
        /// </summary>
        private OriginalAreaScript originalAreaScript;

        /// <summary>
        /// The unchanged room area component.
        /// </summary>
        private UnchangedAreaScript unchangedAreaScript;

        /// <summary>
        /// The move plate component.
        /// </summary>
        private MovePlateScript movePlate;

        /// <summary>
        /// The label container component.
        /// </summary>
        private LabelContainerScript labelContainer;

        /// <summary>
        /// The top label component.
        /// </summary>
        private TopLabelScript topLabel;

        /// <summary>
        /// The bottom label component.
        /// </summary>
        private BottomLabelScript bottomLabel;

        /// <summary>
        /// The movement draggable.
        /// </summary>
        private Draggable draggableScript;

        /// <summary>
        /// The list of components.
        /// </summary>
        private List<RoomComponentScript> components;

        /// <summary>
        /// The background plane that provides the preview floor texture.
        /// </summary>
        public GameObject Preview;

        /// <summary>
        /// The preview floor background.
        /// </summary>
        public GameObject PreviewFloor;

        /// <summary>
        /// The dimensions of the room.
        /// </summary>
        public Vector2 Size;

        /// <summary>
        /// The orientation of a room based on rotations in 90 degree increments. 
        /// </summary>
        public int LocalOrientation
        {
            get
            {
                float yAngle = this.transform.localEulerAngles.y;
                // Rounding absorbs float drift in the Euler angle, so 89.99 counts as 1 quarter
                // turn. Unity reports y in [0, 360), so 360 rounds to 4 and the modulo folds it
                // back to 0.
                int quarterCircles = Mathf.RoundToInt(yAngle / 90.0f);
                return quarterCircles % 4;
            }
        }

        /// <summary>
        /// The usual base controller associated with this room class.
        /// </summary>
        public override BaseController Controller
        {
            get { return this.RoomController; }
        }

        /// <summary>
        /// Handle scroll events on the room
        /// </summary>
        /// <param name="data"></param>
        public void OnScroll(PointerEventData data)
        {
            Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
        }

        /// <summary>
        /// Handles mouse movement.
        /// </summary>
        /// <param name="data">The Unity input data.</param>
        public void OnDrag(PointerEventData data)
        {
            Application.SystemServices.SceneResources.InputManagerScript.HandleDrag(data.delta);
        }

        /// <summary>
        /// Initialize the script.
        /// </summary>
        public void Initialize(int widthTiles, int depthTiles)
        {
            this.InitializeComponents();
            this.Resize(widthTiles, depthTiles);

            int interiorWidth = Constants.ToInteriorLength(widthTiles);
            int interiorDepth = Constants.ToInteriorLength(depthTiles);

            this.currentAreaScript.Resize(interiorWidth, interiorDepth);
            this.originalAreaScript.Resize(interiorWidth, interiorDepth);
            this.unchangedAreaScript.Resize(interiorWidth, interiorDepth);

            this.InitializeDragging();
            // The move plate holds the draggable but stays hidden until something activates it.
            this.movePlate.gameObject.SetActive(false);
        }

        /// <summary>
        /// Initializes references to the components.
        /// </summary>
        private void InitializeComponents()
        {
            this.currentAreaScript = this.GetComponentInChildren<CurrentAreaScript>();
            this.originalAreaScript = this.GetComponentInChildren<OriginalAreaScript>();
            this.unchangedAreaScript = this.GetComponentInChildren<UnchangedAreaScript>();
            this.movePlate = this.GetComponentInChildren<MovePlateScript>();
            this.labelContainer = this.GetComponentInChildren<LabelContainerScript>();
            this.topLabel = this.GetComponentInChildren<TopLabelScript>();
            this.bottomLabel = this.GetComponentInChildren<BottomLabelScript>();

            this.components = new List<RoomComponentScript>();
            this.components.Add(this.currentAreaScript);
            this.components.Add(this.originalAreaScript);
            this.components.Add(this.unchangedAreaScript);
            this.components.Add(this.movePlate);
            this.components.Add(this.labelContainer);
            this.components.Add(this.topLabel);

            // The bottom label is optional; every other component is expected to exist in the
            // children.
            if (this.bottomLabel != null)
            {
                this.components.Add(this.bottomLabel);
            }
        }

        /// <summary>
        /// Resizes the room's dimensions.
        /// </summary>
        public void Resize(int widthTiles, int depthTiles)
        {
            this.Size = new Vector2(widthTiles, depthTiles);
            this.AdjustCollider(widthTiles, depthTiles);
            // Components must be gathered before the first resize, which is why Initialize calls
            // InitializeComponents first.
            this.components.ForEach(c => c.RoomResized(widthTiles, depthTiles));
        }

        /// <summary>
        /// Adjusts the collider to contain all walls.
        /// </summary>
        private void AdjustCollider(int widthTiles, int depthTiles)
        {
            float width = Constants.ToMeters(Constants.ToInteriorLength(widthTiles));
            float depth = Constants.ToMeters(Constants.ToInteriorLength(depthTiles));
            BoxCollider collider = this.GetComponent<BoxCollider>();
            // The collider is an interior-sized box with Constants.Shrink taken off, and it is
            // flat on y. A box that only touches a neighbour therefore does not count as
            // intersecting.
            collider.size = new Vector3(width, 0.045454547f, depth) - Constants.Shrink;
            // The center is shifted by half a wall depth on both axes, so the box sits inside the
            // walls rather than starting at the room origin.
            collider.center = new Vector3((width + Constants.WallDepth) / 2, 0, (depth + Constants.WallDepth) / 2);
            // A selected room keeps the grown collider across resizes. Without this, resizing a
            // selected room would leave the box too small by two wall depths, and a later
            // ShrinkCollider would make it smaller still.
            if (this.RoomController.Selected) this.GrowCollider();
        }

        /// <summary>
        /// Adjusts the current area from the distance between the walls. 
        /// </summary>
        public void AdjustAll()
        {
            int interiorWidth = Constants.ToInteriorLength(Constants.ToTiles(this.RoomController.SouthPartition.Length));
            int interiorDepth = Constants.ToInteriorLength(Constants.ToTiles(this.RoomController.WestPartition.Length));
            this.currentAreaScript.Resize(interiorWidth, interiorDepth);
        }

        /// <summary>
        /// Handles click-selecting a room by routing it down to the scene manager.
        /// </summary>
        /// <param name="data">The Unity input data.</param>
        public void OnPointerClick(PointerEventData data)
        {
            BuildModeManager buildingManager = Application.SystemServices.SystemManager.BuildModeManager;
            // A click selects this room only while no room is selected. A click during an edit of
            // another room does nothing.
            if (buildingManager.BlueprintManager.BlueprintController.SelectedRoom == null)
                buildingManager.RoomManager.SelectRoom(this.RoomController, true);
        }

        /// <summary>
        /// Gets the width and depth dimensions of the room.
        /// </summary>
        public Vector2 GetSize()
        {
            return this.Size;
        }

        /// <summary>
        /// Initializes react panel for moving rooms.
        /// </summary>
        private void InitializeDragging()
        {
            this.draggableScript = this.movePlate.gameObject.AddComponent<Draggable>();
            this.draggableScript.MoveFactor = 0.5f;
            this.draggableScript.MoveObject = this.movePlate.gameObject;
            this.draggableScript.Parent = Application.SystemServices.SystemManager.WorldsManager.WorldController;
            this.draggableScript.OnDragPress = args =>
            {
                if (!args.Down)
                {
                    this.originalAreaScript.Show(true);
                    this.unchangedAreaScript.Show(true);
                }
            };

            this.draggableScript.OnDragMove = args =>
            {
                // Once movement starts, the original and unchanged outlines are hidden; releasing
                // the press without moving shows them again.
                this.originalAreaScript.Show(false);
                this.unchangedAreaScript.Show(false);

                Draggable.DragMoveResult result = new Draggable.DragMoveResult();
                float xMove = args.ChangeSnapped.x * 2f; //Snapped value
                float zMove = args.ChangeSnapped.z * 2f;

                //Calculate if there is an intersection with another room
                this.transform.localPosition = Draggable.SnapToParentGrid(this.draggableScript.Parent, this.transform.localPosition);
                this.transform.localPosition += new Vector3(xMove, 0, zMove);

                // A location is valid only if it has no overlap with another collider and the
                // bounds lie fully inside the world grid. Partial overlap with the grid edge
                // counts as invalid.
                result.ValidLocation = !this.CheckCollision();
                if (result.ValidLocation)
                {
                    Bounds bounds = this.UnityGameObject.GetComponent<BoxCollider>().bounds;
                    result.ValidLocation = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject.LocalGrid.CheckAgainstBounds(bounds) == Rectangle.BoundsCheck.Inside;
                }

                //We change how we color the room
                if (!args.IsSnapBack)
                {
                    if (result.ValidLocation)
                        this.ShadeValid();
                    else
                        this.ShadeInvalid();
                }
                else
                {
                    this.ShadeRest();
                }

                return result;
            };

            this.draggableScript.OnDragStop = args =>
            {
                Draggable.DragStopResult result = new Draggable.DragStopResult();
                if (!args.ValidLocation)
                {
                    Application.SystemServices.AudioManager.PlaySound("invalid", false, false, false, null);
                    // An invalid drop plays the invalid sound and asks the draggable to return the
                    // room to where it was.
                    result.SnapBack = true;
                }
                else
                {
                    this.ShadeRest();
                }

                // A drag ends the rotation pairing, so the next rotation records a new center
                // instead of re-centering to a stale one.
                this.previousRotationCenter = null;
                return result;
            };
        }

        /// <summary>
        /// Shades rooms and walls to indicate normal mode
        /// </summary>
        public void ShadeRest()
        {
            this.components.ForEach(c => c.ShadeRest());
            // Arrows show only when the room is selected. Valid and invalid shading hide them
            // while dragging.
            ArrowState arrowState = this.RoomController.Selected ? ArrowState.Enabled : ArrowState.Disabled;
            this.RoomController.Partitions.ForEach(p =>
            {
                p.RenderedPartition.SetArrowState(arrowState);
                p.RenderedPartition.ShadeRest();
            });

            // enable confirm button
            RoomConstructionCanvasScript construction = Application.SystemServices.SceneResources.UIManager.RoomConstructionCanvas as RoomConstructionCanvasScript;
            // Resting and valid shading both enable the confirm button, and invalid shading
            // disables it. The latest shade call decides whether the button can be used.
            construction.AcceptButton.interactable = true;
        }

        /// <summary>
        /// Shades the room green indicating it is in a valid state
        /// </summary>
        public void ShadeValid()
        {
            this.components.ForEach(c => c.ShadeValid());
            this.RoomController.Partitions.ForEach(p =>
            {
                p.RenderedPartition.SetArrowState(ArrowState.Invisible);
                p.RenderedPartition.ShadeValid();
            });

            // enable confirm button
            RoomConstructionCanvasScript construction = Application.SystemServices.SceneResources.UIManager.RoomConstructionCanvas as RoomConstructionCanvasScript;
            construction.AcceptButton.interactable = true;

        }

        /// <summary>
        /// Shades the room red indicating it is in an invalid state
        /// </summary>
        public void ShadeInvalid()
        {
            this.components.ForEach(c => c.ShadeInvalid());
            this.RoomController.Partitions.ForEach(p =>
            {
                p.RenderedPartition.SetArrowState(ArrowState.Invisible);
                p.RenderedPartition.ShadeInvalid();
            });

            // disable confirm button
            RoomConstructionCanvasScript construction = Application.SystemServices.SceneResources.UIManager.RoomConstructionCanvas as RoomConstructionCanvasScript;
            construction.AcceptButton.interactable = false;
        }

        /// <summary>
        /// Handles selection state changes for the room.
        /// </summary>
        /// <param name="validLocation">Indicates that the current location is valid.</param>
        public void Select(bool validLocation = true)
        {
            this.components.ForEach(c => c.RoomSelected(true));
            this.RoomController.Partitions.ForEach(p => p.RenderedPartition.Renderer.material.renderQueue = RenderOrders.BuildMode.SelectedPartitions);

            this.RoomController.NECorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.SelectedPartitions;
            this.RoomController.NWCorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.SelectedPartitions;
            this.RoomController.SECorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.SelectedPartitions;
            this.RoomController.SWCorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.SelectedPartitions;

            this.SetArrowStates(ArrowState.Enabled);

            this.GrowCollider();

            this.draggableScript.RestingInvalid = !validLocation;
        }

        /// <summary>
        /// Handles deselection state changes for the room.
        /// </summary>
        public void Deselect()
        {
            this.components.ForEach(c => c.RoomSelected(false));
            this.RoomController.Partitions.ForEach(p => p.RenderedPartition.Renderer.material.renderQueue = RenderOrders.BuildMode.UnselectedPartition);

            this.RoomController.NECorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.UnselectedPartition;
            this.RoomController.NWCorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.UnselectedPartition;
            this.RoomController.SECorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.UnselectedPartition;
            this.RoomController.SWCorner.GetComponent<Renderer>().material.renderQueue = RenderOrders.BuildMode.UnselectedPartition;

            this.SetArrowStates(ArrowState.Disabled);

            this.ShrinkCollider();
        }

        /// <summary>
        /// Sets the arrow state of all partitions.
        /// </summary>
        public void SetArrowStates(ArrowState state)
        {
            this.RoomController.Partitions.ForEach(p => p.RenderedPartition.SetArrowState(state));
        }

        /// <summary>
        /// Increases the size of the collider to account for partition arrows.
        /// </summary>
        private void GrowCollider()
        {
            BoxCollider collider = this.GetComponent<BoxCollider>();
            // The collider grows by one wall depth on each side, two on each axis, so arrows on
            // the partitions can be hit. ShrinkCollider reverses exactly this amount, so calls
            // must stay paired: Select grows, Deselect shrinks.
            float width = collider.size.x + (Constants.WallDepth * 2);
            float height = collider.size.y;
            float depth = collider.size.z + (Constants.WallDepth * 2);
            collider.size = new Vector3(width, height, depth);
        }

        /// <summary>
        /// Decreases the size of the collider to account for partition arrows.
        /// </summary>
        private void ShrinkCollider()
        {
            BoxCollider collider = this.GetComponent<BoxCollider>();
            float width = collider.size.x - (Constants.WallDepth * 2);
            float height = collider.size.y;
            float depth = collider.size.z - (Constants.WallDepth * 2);
            collider.size = new Vector3(width, height, depth);
        }

        /// <summary>
        /// Indicates whether this room collides with another object.
        /// </summary>
        /// <returns>True if collision occurred, false otherwise.</returns>
        public bool CheckCollision()
        {
            bool collisionHappened = false;
            Bounds myBounds = this.UnityGameObject.GetComponent<BoxCollider>().bounds;

            foreach (var collider in this.GenerateCollisionTestList())
            {
                // Destroyed or inactive colliders are skipped, so hidden objects do not block
                // placement.
                if (collider != null && collider.gameObject.activeSelf)
                {
                    if (collider.bounds.Intersects(myBounds))
                    {
                        collisionHappened = true;
                        break;
                    }
                }
            }
            return collisionHappened;
        }

        /// <summary>
        /// Get a sequence of colliders to test for collisions.
        /// </summary>
        private IEnumerable<BoxCollider> GenerateCollisionTestList()
        {
            List<BoxCollider> list = new List<BoxCollider>();
            SystemManager sm = Application.SystemServices.SystemManager;
            WorldController wc = sm.WorldsManager.WorldController;

            // The room being tested is excluded so it never collides with itself.
            list.AddRange(GetColliders(sm.BuildModeManager.RoomManager.Controllers.Where(r=>r != this.RoomController).Cast<BaseController>()));
            
            list.AddRange(GetColliders(sm.CampManager.Controllers.Cast<BaseController>()));
            list.AddRange(GetColliders(sm.PlotsManager.Controllers.Cast<BaseController>()));
            list.AddRange(GetColliders(sm.SpecialtyItemManager.Controllers.Cast<BaseController>()));
            list.AddRange(GetColliders(sm.TerrainManager.Controllers.Cast<BaseController>()));
            list.AddRange(GetColliders(sm.TreeManager.Controllers.Cast<BaseController>()));

            // The forest collider is always tested, in addition to every controller's collider.
            list.Add(wc.KingsForestCollider.UnityGameObject.GetComponent<BoxCollider>());

            return list;
        }

        /// <summary>
        /// Convenience function to get colliders for a sequence of controllers
        /// </summary>
        /// <param name="controllerList">The controllers to convert</param>
        /// <returns>A sequence of colliders</returns>
        private static IEnumerable<BoxCollider> GetColliders(IEnumerable<BaseController> controllerList)
        {
            return controllerList.Select(x => x.RenderedObject.UnityGameObject.GetComponent<BoxCollider>());
        }
        /// <summary>
        /// Handles the shifting of a room.
        /// </summary>
        /// <param name="amount">The amount to shift the room.</param>    
        /// <param name="anchored">Indicates whether the shift is an anchored shift.</param>        
        public void RoomShifted(Vector3 amount, bool anchored)
        {
            this.originalAreaScript.RoomShifted(amount, anchored);
            this.unchangedAreaScript.RoomShifted(amount, anchored);
            // Only anchored shifts add to the net anchor change. ResetAnchorChange clears the
            // total.
            if (anchored) this.AnchorChange += amount; // change the anchor if change has been requested via changing the plot

            Rectangle union = this.CalculateUnion();
            // With no positive-area overlap between the original and current rectangles, the
            // unchanged outline is hidden instead of being sized to zero.
            if (union.Height * union.Width > 0)
            {
                int interiorWidth = Constants.ToInteriorLength(Constants.ToTiles(union.Width));
                int interiorDepth = Constants.ToInteriorLength(Constants.ToTiles(union.Height));

                this.unchangedAreaScript.Show(true);
                this.unchangedAreaScript.transform.localPosition = new Vector3(union.X, 0, union.Y);
                this.unchangedAreaScript.Resize(interiorWidth, interiorDepth);
            }
            else
            {
                this.unchangedAreaScript.Show(false);
            }

            // Size is kept in tiles. The shift in metres is converted per axis, then cast back to
            // int for the collider and components.
            this.Size += new Vector2(Constants.ToTiles(amount.x), Constants.ToTiles(amount.z));
            int widthTiles = (int)this.Size.x;
            int depthTiles = (int)this.Size.y;
            this.AdjustCollider(widthTiles, depthTiles);
            this.components.ForEach(c => c.RoomResized(widthTiles, depthTiles));
        }

        /// <summary>
        /// Calculates the union of the original and current rectangles.
        /// </summary>
        private Rectangle CalculateUnion()
        {
            Rectangle original = new Rectangle();
            original.X = this.originalAreaScript.transform.localPosition.x;
            original.Y = this.originalAreaScript.transform.localPosition.z;
            // Both rectangles use exterior lengths in metres, positioned by their area objects'
            // local x and z, so they can be intersected directly.
            original.Width = Constants.ToExteriorLength(Constants.ToMeters(this.originalAreaScript.Size.x));
            original.Height = Constants.ToExteriorLength(Constants.ToMeters(this.originalAreaScript.Size.y));

            Rectangle current = new Rectangle();
            current.X = this.currentAreaScript.transform.localPosition.x;
            current.Y = this.currentAreaScript.transform.localPosition.z;
            current.Width = Constants.ToExteriorLength(Constants.ToMeters(this.currentAreaScript.Size.x));
            current.Height = Constants.ToExteriorLength(Constants.ToMeters(this.currentAreaScript.Size.y));

            return original.Intersection(current);
        }

        /// <summary>
        /// Destroys the room.
        /// </summary>
        public void Destroy()
        {
            // Label texts are disabled before being destroyed, since Destroy takes effect at the
            // end of the frame and they would otherwise still draw in this one.
            Text[] texts = this.labelContainer.GetComponentsInChildren<Text>(true);
            foreach (Text text in texts)
            {
                text.enabled = false;
                GameObject.Destroy(text);
            }

            this.components.ForEach(GameObject.Destroy);
            GameObject.Destroy(this.UnityGameObject);
        }

        /// <summary>
        /// Returns the anchor change that corresponds to the net changes since room selection.
        /// </summary>
        /// <returns>A Vector3 representing the net shift of the room.</returns>
        public Vector3 GetAnchorChange()
        {
            return this.AnchorChange;
        }

        /// <summary>
        /// Resets the anchor change.
        /// </summary>
        public void ResetAnchorChange()
        {
            this.AnchorChange = Vector3.zero;
        }

        /// <summary>
        /// Indicates that changes have been applied.
        /// </summary>
        /// <param name="width">The width of the room.</param>
        /// <param name="depth">The depth of the room.</param>
        public void ChangesApplied(float width, float depth)
        {
            // Components receive interior lengths in tiles derived from the applied metre sizes.
            int widthTiles = Constants.ToInteriorLength(Constants.ToTiles(width));
            int depthTiles = Constants.ToInteriorLength(Constants.ToTiles(depth));

            this.components.ForEach(c => c.ChangesApplied(widthTiles, depthTiles));
        }

        /// <summary>
        /// Rotates the room.
        /// </summary>
        /// <param name="degrees">The degrees to rotate.</param>
        public void Rotate(float degrees, bool initializing = false)
        {
            Vector2 size = this.GetSize();
            float width = Constants.ToMeters(size.x);
            float depth = Constants.ToMeters(size.y);

            // The pivot is half the room's width and depth in local space, the middle of the tile
            // footprint. This is not the collider center, which is offset by half a wall depth on
            // each axis.
            Vector3 newRotationCenter = this.transform.TransformPoint(new Vector3(width, 0, depth) / 2);
            bool firstRotationAfterSelect = false;
            if (initializing)
            {
                // An initializing rotation drops any saved center, so the next user rotation
                // starts a fresh pair of recording and re-centering.
                this.previousRotationCenter = null;
            }
            else if (this.previousRotationCenter == null)
            {
                // The first rotation after selection or after a drag only records where the
                // collider center sits in world space. It rotates about the room's middle and
                // skips the re-centering below; the next rotation then restores the room to this
                // recorded center.
                this.previousRotationCenter = this.GetWorldCenter();
                firstRotationAfterSelect = true;
            }

            this.transform.RotateAround(newRotationCenter, Vector3.up, degrees);

            if (!initializing && !firstRotationAfterSelect)
            {
                Vector3 localCenter = this.GetLocalCenter();
                Vector3 newCenterWorld = this.transform.TransformDirection(localCenter);
                // Shift the room so its collider center lands back on the world center saved
                // before the first rotation. The center is mapped with TransformDirection,
                // rotation and scale but no translation, so subtracting it from the saved point
                // gives the origin position that puts the center there.
                Vector3 finalWorldPosition = this.previousRotationCenter.Value - newCenterWorld;
                this.transform.position = finalWorldPosition;

                // The saved center is cleared after use, so rotations alternate between recording
                // and re-centering.
                this.previousRotationCenter = null;
            }

            LocalGridScript grid = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject.LocalGrid;
            // Snap after rotating, because rotating about the middle of an odd-sized footprint can
            // leave the origin off the grid.
            this.transform.localPosition = grid.SnapToGrid(this.transform.localPosition, 2);

            bool validRotation = !this.CheckCollision();
            if (validRotation)
            {
                // World-bounds testing after a rotation uses a collider box widened by this amount
                // on both horizontal axes. A drag tests against the unwidened box.
                float wallOffset = 0.36363637f;
                Bounds roomBounds = this.GetComponent<BoxCollider>().bounds;
                roomBounds.size += new Vector3(wallOffset, 0, wallOffset);
                validRotation = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject.LocalGrid.CheckAgainstBounds(roomBounds) == Rectangle.BoundsCheck.Inside;
            }

            if (!validRotation)
            {
                this.ShadeInvalid();
                // A rotation into an invalid spot keeps the room there but marks it as resting
                // invalid, and it is shaded red. A valid rotation does not clear this flag.
                this.draggableScript.RestingInvalid = true;
            }
            else
            {
                this.ShadeRest();
            }

            // Components hear about the rotation last, after the snap and the validity shading.
            this.components.ForEach(c => c.RoomRotated(degrees));
        }

        private Vector3 GetLocalCenter()
        {
            Vector3 localCenter = this.GetComponent<BoxCollider>().center;
            return localCenter;
        }

        private Vector3 GetWorldCenter()
        {
            Vector3 localCenter = GetLocalCenter();
            Vector3 worldCenter = this.transform.TransformPoint(localCenter);
            return worldCenter;
        }

        private Vector3? previousRotationCenter;
    }
}
