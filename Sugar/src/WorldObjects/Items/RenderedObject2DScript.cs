/*
 * Unity component that draws a 2D object placed in the 3D scene and handles its pointer input,
 * facing, placement validity and sort layers. It turns on the one DirectionScript child that
 * matches the object's world yaw combined with the camera orientation, so rotation changes and
 * camera changes both end in Updated. Rotations keep the collider centre in place, snap to the
 * parent's grid and then recheck collisions and bounds. LocationStatus remembers the last valid
 * position and rotation, so an object left in an invalid spot can be moved back, or sent to
 * storage if it was never valid. The selection mesh and stacking grid each raise SortLayersNeeded
 * and take sort orders next to the direction's own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sugar.Common;
using Sugar.WorldObjects.Items.Behavior;
using Sugar.WorldObjects.Items.Components;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Items.Specialty.Tree;
using Sugar.WorldObjects.RenderOrderManager;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Items
{
    public class RenderedObject2DScript : RenderedObjectScript, IRenderedObject2D, IPointerClickHandler, IScrollHandler, IPointerDownHandler,
        IPointerUpHandler
    {
        /// <summary>
        /// Handed to the newly chosen direction whenever Updated switches directions.
        /// </summary>
        public string State;

        public bool isAnimated;

        /// <summary>
        /// OnDestroy calls RemoveSelectionMesh on this without a null check, so it has to be
        /// assigned.
        /// </summary>
        public Components.SelectionMeshScript selectedMesh;
        /// <summary>
        /// Holds the camera orientation modulo 4 as last given to SetCameraOrientation, and is 0
        /// until then.
        /// </summary>
        private int cameraOrientation;
        private Object2DController object2DController;

        private Components.InvalidLocationCheckScript invalidLocationCheck;
        private List<DirectionScript> directions;
        private bool stackingGridVisible;
        /// <summary>
        /// Starts out valid, with no last good position recorded yet.
        /// </summary>
        private LocationStatus locationStatus = new LocationStatus();
        private bool selectionMaskVisible;
        private UnityEngine.Color shade = UnityEngine.Color.white;

        public Components.InvalidLocationCheckScript InvalidLocationCheck
        {
            get
            {
                // Looked up once and then cached.
                if (invalidLocationCheck == null)
                {
                    invalidLocationCheck = GetComponent<Components.InvalidLocationCheckScript>();
                }

                return invalidLocationCheck;
            }
        }

        public bool InvalidLocation
        {
            get { return !locationStatus.Valid; }
        }

        public int WorldOrientation
        {
            get
            {
                // Rounds the yaw to the nearest quarter turn. For example, 269° gives 2.99, which
                // rounds to 3, and 350° gives 3.89, which rounds to 4 and wraps to 0.
                float yRotation = transform.eulerAngles.y;
                int orientation = Mathf.RoundToInt(yRotation / 90);
                return orientation % 4;
            }
        }

        public int LocalOrientation
        {
            get
            {
                float yRotation = transform.localEulerAngles.y;
                int orientation = Mathf.RoundToInt(yRotation / 90);
                return orientation % 4;
            }
        }

        public GameObject SpriteContainer { get; set; }

        public Vector3 Bounds { get; set; }

        public Object2DController Object2DController
        {
            get { return object2DController; }
            set
            {
                object2DController = value;
                if (object2DController != null)
                {
                    // Each controller assigned here gets this object's deselection handler.
                    object2DController.InteractiveStateChangeCommand.AddHandler(InteractiveStateChangedHandler);
                }
            }
        }

        public override BaseController Controller
        {
            get { return Object2DController; }
        }

        public Action ForwardClick { get; set; }

        public DirectionScript CurrentDirection { get; private set; }

        public NpcBehavior Behavior { get; set; }

        public IShaderSelector ShaderSelector { get; set; }

        /// <summary>
        /// One layer for the direction sprite itself. Each visible overlay adds one more.
        /// </summary>
        public int SortLayersNeeded { get; set; } = 1;

        public List<DirectionScript> Directions
        {
            get
            {
                if (directions == null || directions.Count == 0)
                {
                    // Queries again while the cache is empty, including inactive children, because
                    // Updated deactivates every direction except one.
                    directions = GetComponentsInChildren<DirectionScript>(true).ToList();
                }

                return directions;
            }
        }

        public ShaderStateConfig CurrentShaderState { get; protected set; }

        public Color Shade
        {
            get { return shade; }
            set { shade = value; }
        }

        private void Awake()
        {
            // Picks the first direction straight away, using camera orientation 0.
            Updated();

            Application.SystemServices.GlobalData.GameStateChangeCommand.AddHandler(OnGameStateChangedCommandHandler);
        }

        private void OnGameStateChangedCommandHandler(object sender)
        {
            // Any game state other than "Design" moves an invalid object back to its last good
            // spot, but never sends it to storage.
            if (Application.SystemServices.GlobalData.GameState.Current != "Design")
            {
                ResetIfInvalidLocation();
            }
        }

        private void InteractiveStateChangedHandler(object sender)
        {
            // On deselection, an object that was never valid is sent to storage or to camp instead
            // of being left where it is.
            if (object2DController.InteractiveState.Current == "NotSelected" && !object2DController.Destroyed)
            {
                ResetIfInvalidLocation(true);
            }
        }

        private void OnDestroy()
        {
            selectedMesh.RemoveSelectionMesh();
            // Only unregisters while GlobalData still exists.
            if (Application.SystemServices.GlobalData != null)
            {
                Application.SystemServices.GlobalData.GameStateChangeCommand.RemoveHandler(OnGameStateChangedCommandHandler);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only trees that are not plot objects react on press. They darken once tapped at
            // least once, and fire their click here. OnPointerClick skips them so the click is not
            // fired twice.
            var tempTreeController = Object2DController as TreeController;
            if (tempTreeController != null && !tempTreeController.PlotObject)
            {
                if (tempTreeController.Taps >= 1)
                {
                    ApplyShade(new Color(0.2f, 0.2f, 0.2f));
                }

                Object2DController.ClickCommand.Execute();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Undoes the press darkening unless the object has been destroyed.
            if (!Controller.Destroyed)
            {
                ApplyShade(Color.white);
            }
        }

        public void OnPointerClick(PointerEventData data)
        {
            Global globalData = Application.SystemServices.GlobalData;
            // Checked in order: a forward action wins for anything but a coffer, then a normal
            // click, then a door toggle.
            if (!(Object2DController is CofferController) && ForwardClick != null)
            {
                ForwardClick();
            }
            else if (Object2DController.CanClick())
            {
                // Passes for any non-tree, and for a tree only when it is a plot object.
                if (!(Object2DController is TreeController) ||
                    (Object2DController is TreeController && Object2DController.PlotObject))
                {
                    Object2DController.ClickCommand.Execute();
                }
            }
            else if (Object2DController.ToolData.Door && globalData.GameState.Current == "Normal")
            {
                Application.SystemServices.AudioManager.PlaySound("door");

                // Doors switch between the "full" and "frame" render states, and only in the
                // "Normal" game state.
                Object2DController.RenderState.Set(Object2DController.RenderState.Current == "full" ? "frame" : "full");
            }
        }

        public void OnScroll(PointerEventData data)
        {
            // Sends scroll events over this object on to the input manager.
            Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
        }


        public bool LocationValid()
        {
            return locationStatus.Valid;
        }

        public void SetLocationValid(bool valid)
        {
            locationStatus.Valid = valid;
        }

        public int GetLocalOrientation()
        {
            return LocalOrientation;
        }

        public Vector3 GetLastGoodPosition()
        {
            return locationStatus.LastGoodPosition;
        }

        public int GetLastGoodRotation()
        {
            return locationStatus.LastGoodRotation;
        }

        public bool HasHadValidLocation()
        {
            return locationStatus.HasBeenValid;
        }

        public void SetHasHadValidLocation(bool valid)
        {
            locationStatus.HasBeenValid = valid;
        }

        /// <summary>
        /// Set when a rotation leaves the object in an invalid spot, and cleared by SetValid.
        /// </summary>
        public bool RestingInvalid()
        {
            return locationStatus.RestingInvalid;
        }

        /// <summary>
        /// Rotations made through Rotate snap to the parent grid.
        /// </summary>
        public void RotateClockwise()
        {
            Rotate(1);
        }

        public void RotateCounterClockwise()
        {
            Rotate(-1);
        }

        public void Rotate180()
        {
            Rotate(2);
        }

        /// <summary>
        /// The Face methods set an absolute local facing without snapping: 0 south, 1 east, 2
        /// north, 3 west.
        /// </summary>
        public bool FaceSouth()
        {
            return SetOrientation(0, false);
        }

        public bool FaceEast()
        {
            return SetOrientation(1, false);
        }

        public bool FaceNorth()
        {
            return SetOrientation(2, false);
        }

        public bool FaceWest()
        {
            return SetOrientation(3, false);
        }

        /// <summary>
        /// Returns false and does nothing when the facing is already the requested one. Otherwise
        /// it sets the yaw to 90 times the orientation and clears any x and z rotation.
        /// </summary>
        public bool SetLocalOrientation(int orientation)
        {
            bool changed = orientation != LocalOrientation;

            if (changed)
            {
                float rotationTarget = 90 * orientation;
                transform.localEulerAngles = new Vector3(0, rotationTarget, 0);
                Updated();

                if (Object2DController != null)
                {
                    if (Object2DController.Children != null)
                    {
                        // Children turn with their parent, so each one picks its direction again
                        // using the world camera's orientation.
                        foreach (Object2DController child in Object2DController.Children)
                        {
                            child.RenderedItem.SetCameraOrientation(Application.SystemServices.SceneResources.WorldCamera.Orientation);
                        }
                    }
                }
            }

            return changed;
        }

        public void SetCameraOrientation(int orientation)
        {
            // C# keeps the sign, so for example -1 stays -1 here.
            orientation = orientation % 4;
            cameraOrientation = orientation;
            Updated();

            if (Object2DController != null)
            {
                if (Object2DController.Children != null)
                {
                    foreach (Object2DController child in Object2DController.Children)
                    {
                        // Children get the same camera orientation as this object.
                        child.RenderedItem.SetCameraOrientation(orientation);
                    }
                }
            }
        }

        private void Rotate(int amount, bool snap = true)
        {
            // The double modulo keeps the result in 0 to 3 for negative amounts. From facing 0,
            // rotating by -1 gives -1 % 4 = -1, then (-1 + 4) % 4 = 3.
            int orientation = ((LocalOrientation + amount) % 4 + 4) % 4;
            SetOrientation(orientation, snap);
            Updated();
        }

        /// <summary>
        /// Rotates about the collider centre rather than the transform pivot. It measures how far
        /// the centre moved during the rotation and shifts the position back by that amount. It
        /// converts the result into the parent grid's local space, optionally snaps it there, and
        /// converts it back to world space.
        /// </summary>
        private bool SetOrientation(int newOrientation, bool snap = true)
        {
            Vector3 oldRotationPointWorld = BoxCollider.bounds.center;
           
            var changed = SetLocalOrientation(newOrientation);

            Vector3 newRotationPointWorld = BoxCollider.bounds.center;

            Vector3 oldRotationPointToWorldCenter = newRotationPointWorld - oldRotationPointWorld;
            Vector3 positionLocalToParentAfterRotation = 
                Controller.Parent.RenderedObject.LocalGrid.ToLocalPosition(WorldPosition - oldRotationPointToWorldCenter);

            var positionSnappedLocalToParentAfterRotation = snap
                ? Controller.Parent.RenderedObject.LocalGrid.SnapToGrid(positionLocalToParentAfterRotation)
                : positionLocalToParentAfterRotation;

            var snappedResultWorld =
                Controller.Parent.RenderedObject.LocalGrid.ToWorldPosition(positionSnappedLocalToParentAfterRotation);

            var moved = (transform.position - snappedResultWorld).sqrMagnitude;
            // Shifts whose squared distance is below this threshold leave the transform where it
            // is. LocalPosition is still set below.
            if (moved >= 0.002066115702479339)
            {
                transform.position = SnapToParentGrid(snappedResultWorld);
                // NPCs are moved without a collision or bounds check.
                if (Object2DController.ToolData.AssetType != "NPC")
                {
                    CheckValidity();
                    if (!locationStatus.Valid)
                    {
                        // Marks the object as having been left in an invalid spot by this
                        // rotation.
                        locationStatus.RestingInvalid = true;
                    }
                }
            }

            LocalPosition = positionSnappedLocalToParentAfterRotation;

            return changed;
        }

        public string GetState()
        {
            return State;
        }

        public void SetState(string state, bool overrideUpdate = false)
        {
            var lastState = State;
            State = state;
            if (!overrideUpdate)
            {
                // Changes direction only when the state changed, when no direction is chosen yet,
                // or when there was no earlier state.
                if (CurrentDirection == null || lastState == null || State != lastState)
                {
                    Updated();
                }
            }
        }

        public void ShowSelectionMesh(bool show)
        {
            if (show && !selectionMaskVisible)
            {
                // Doors never show a selection mesh. The visible flag and layer count stay
                // unchanged for them.
                if (Object2DController.ToolData.Door)
                {
                    return;
                }

                GameObject selectionMesh = selectedMesh.CreateSelectionMesh(Object2DController.Parent.RenderedObject.LocalGrid, Object2DController.ToolData);

                // Coffers in design mode also get four move arrows on the selection mesh.
                if (Object2DController is CofferController && Application.SystemServices.GlobalData.GameState.Current == "Design")
                {
                    CreateArrows(selectionMesh, object2DController.ToolData.Bounds.ToVector3());
                }

                selectionMaskVisible = true;
                // The layer count and visibility flag change together, so repeated show or hide
                // calls do not count twice.
                ++SortLayersNeeded;
            }
            else if (!show && selectionMaskVisible)
            {
                selectedMesh.RemoveSelectionMesh();
                selectionMaskVisible = false;
                --SortLayersNeeded;
            }
        }

        private void CreateArrows(GameObject parent, Vector3 bounds)
        {
            var nArrow = CreateArrow(parent, 90, "NorthArrow");
            var eArrow = CreateArrow(parent, 180, "EastArrow");
            var sArrow = CreateArrow(parent, 270, "SouthArrow");
            var wArrow = CreateArrow(parent, 0, "WestArrow");

            var center = GetComponent<BoxCollider>().center;
            // Arrows lie at the base of the object, not at the height of the collider centre.
            center.y = 0; 
            // Keeps each arrow clear of the footprint edge. The arrow's y scale is 0.5 × 0.425 =
            // 0.2125, so this gives 0.10625 + 0.1 = 0.20625.
            var distFromEdge = nArrow.transform.localScale.y / 2 + 0.1f;

            var width = -Constants.ToMeters(bounds.x);
            var xOffset = width / 2;
            var length = Constants.ToMeters(bounds.z);
            var zOffset = length / 2;

            nArrow.transform.localPosition = center + new Vector3(xOffset + distFromEdge, 0, 0);
            eArrow.transform.localPosition = center + new Vector3(0, 0, -zOffset - distFromEdge);
            sArrow.transform.localPosition = center + new Vector3(-xOffset - distFromEdge, 0, 0);
            wArrow.transform.localPosition = center + new Vector3(0, 0, zOffset + distFromEdge);
        }

        private static GameObject CreateArrow(GameObject parent, float angle, string name)
        {
            var obj = GameObject.CreatePrimitive(PrimitiveType.Quad);
            obj.name = name;
            obj.transform.parent = parent.transform;

            var size = 0.5f; // parent's edge size
            obj.transform.localScale = new Vector3(size * 0.85f, size * 0.425f, 1);
            // The 90° x-rotation lays the quad flat, and angle turns it to point outward on its
            // side.
            obj.transform.localEulerAngles = new Vector3(90, angle, 0);

            var meshRenderer = obj.GetComponent<MeshRenderer>();
            meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
            meshRenderer.material.mainTexture = Resources.Load<Texture2D>("MoveArrowTexture");
            meshRenderer.material.renderQueue = RenderOrders.Camps;

            return obj;
        }

        public void ShowStackingGrid(bool show)
        {
            if (show && !stackingGridVisible)
            {
                LocalGrid.AddRenderedGrid();
                ++SortLayersNeeded;
                stackingGridVisible = true;
            }
            else if (!show && stackingGridVisible)
            {
                LocalGrid.RemoveRenderedGrid();
                --SortLayersNeeded;
                stackingGridVisible = false;
            }
        }

        /// <summary>
        /// Uses up to three consecutive orders. With sortingOrder 10 and a mesh drawn below, the
        /// mesh takes 10, the direction 11 and the grid 12. With a mesh drawn on top, the direction
        /// takes 10, and the mesh and the grid each take 11.
        /// </summary>
        public void SetSortOrder(int sortingOrder)
        {
            if (selectionMaskVisible)
            {
                if (selectedMesh.RenderOnTop)
                {
                    selectedMesh.SetSortOrder(sortingOrder + 1);
                }
                else
                {
                    selectedMesh.SetSortOrder(sortingOrder);
                    ++sortingOrder;
                }
            }

            // CurrentDirection must already be chosen.
            CurrentDirection.SetSortOrder(sortingOrder);

            if (stackingGridVisible)
            {
                LocalGrid.SetSortOrder(sortingOrder + 1);
            }
        }

        public void Fade(float to, float duration, Action done = null)
        {
            // Tweens from the current direction's alpha but writes to every direction, so a
            // direction change mid-fade keeps the same transparency.
            DOTween.To(() => CurrentDirection.Alpha, val =>
            {
                Directions.ForEach(d => d.alpha = val);
            }, to, duration).OnComplete(() =>
            {
                if (done != null)
                {
                    done();
                }
            });
        }

        public void UpdateShaderState()
        {
            // ShaderSelector must be set before this is called.
            SetShaderState(ShaderSelector.GetShader());
        }

        public void SetShaderState(ShaderState shaderState)
        {
            var colorConfig = new ShaderStateConfig();
            colorConfig.ShaderState = shaderState;
            SetShaderState(colorConfig);
        }

        public void SetShaderState(ShaderStateConfig state)
        {
            CurrentShaderState = state;
            // With no direction yet, the state is only stored and used when a direction later
            // renders.
            if (CurrentDirection != null)
            {
                CurrentDirection.Render();
            }
        }

        private void UpdateRenderingNodeLayer(GraphLayer layer)
        {
            var isRug = Object2DController.ToolData.Rug;
            RenderOrderManager.RenderOrderManager manager = Application.SystemServices.SystemManager.RenderOrderManager;
            // The node is removed and added again so it moves into the new layer, keeping the rug
            // flag.
            manager.RemoveObject2DNode(this);
            manager.AddObject2DNode(this, layer, isRug);
            UpdateShaderState();
        }

        public void SetInvalidLocationFlag(bool invalid)
        {
            if (invalid)
            {
                // Invalid objects are drawn in the overlay layer. Valid ones go back to the
                // standard layer and record their spot as the last good one.
                UpdateRenderingNodeLayer(GraphLayer.Overlay);
                locationStatus.SetInvalid();
            }
            else
            {
                UpdateRenderingNodeLayer(GraphLayer.Standard);
                locationStatus.SetValid(LocalPosition, LocalOrientation);
            }

            // Children follow the parent's validity. Children must not be null here.
            foreach (Object2DController child in Object2DController.Children)
            {
                child.RenderedItem.SetInvalidLocationFlag(invalid);
                child.RenderedItem.UpdateShaderState();
            }
        }

        public Vector3 GetWorldCenter()
        {
            return transform.TransformPoint(BoxCollider.center);
        }

        private Vector3 SnapToParentGrid(Vector3 position)
        {
            var positionLocalToParent = Controller.Parent.RenderedObject.LocalGrid.ToLocalPosition(position);
            var positionSnappedLocalToParent = Controller.Parent.RenderedObject.LocalGrid.SnapToGrid(positionLocalToParent);
            return Controller.Parent.RenderedObject.LocalGrid.ToWorldPosition(positionSnappedLocalToParent);
        }

        private void ResetIfInvalidLocation(bool storeIfInvalid = false)
        {
            // Does nothing while the location is valid.
            if (!locationStatus.Valid)
            {
                if (locationStatus.HasBeenValid)
                {
                    // Rotation is restored first, and then the position, followed by a fresh
                    // collision and bounds check.
                    SetLocalOrientation(GetLastGoodRotation());
                    LocalPosition = GetLastGoodPosition();
                    CheckValidity();
                }
                else if (storeIfInvalid)
                {
                    // if never valid, send to storage
                    var cofferController = Controller as CofferController;
                    if (cofferController != null)
                    {
                        Application.SystemServices.SystemManager.CofferManager.PlaceCofferInCamp(cofferController);
                    }
                    else
                    {
                        Utility.SendToStorage(object2DController);
                    }
                }
            }
        }

        private void Updated()
        {
            // Combines the object's world facing with the camera facing. For example, world 1 with
            // camera 3 gives (1 + 1) % 4 = 2, which is North, and world 3 with camera 0 gives 7 %
            // 4 = 3, which is West.
            int directionIndex = Math.Abs((WorldOrientation) + (4 - cameraOrientation)) % 4;
            Direction newDirection = Direction.South;

            switch (directionIndex)
            {
                case 0: newDirection = Direction.South; break;
                case 1: newDirection = Direction.East; break;
                case 2: newDirection = Direction.North; break;
                case 3: newDirection = Direction.West; break;
            }

            DirectionScript oldDirection = CurrentDirection;

            foreach (DirectionScript direction in Directions)
            {
                if (direction.DirectionName == newDirection)
                {
                    CurrentDirection = direction;
                    if (oldDirection != null)
                    {
                        // The new direction continues from the old one's state, alpha and frame,
                        // so switching does not restart the animation or fade.
                        CurrentDirection.SelectState(State, oldDirection.Alpha, oldDirection.CurrentFrame);
                    }

                    direction.gameObject.SetActive(true);
                }
                else
                {
                    // Only the matching direction stays active. If none matches, all are disabled
                    // and CurrentDirection keeps its earlier value.
                    direction.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A spot is invalid if something collides at the current position or if the collider
        /// bounds are not fully inside the parent grid. Passing initial as true also forgets any
        /// earlier valid spot, so a later reset sends the object to storage.
        /// </summary>
        public void CheckValidity(bool initial = false)
        {
            var collidingObj = InvalidLocationCheck.CheckForCollision(transform.position);

            var isInvalid = collidingObj != null;
            if (!isInvalid)
            {
                var grid = Controller.Parent.RenderedObject.LocalGrid;
                var isWithinBounds = grid.CheckAgainstBounds(BoxCollider.bounds);
                if (isWithinBounds != Rectangle.BoundsCheck.Inside)
                {
                    isInvalid = true;
                }
            }

            if (isInvalid)
            {
                locationStatus.SetInvalid(initial);
            }
            else
            {
                locationStatus.SetValid(LocalPosition, LocalOrientation);
            }

            // Also moves the render node into the matching layer and updates the children.
            SetInvalidLocationFlag(isInvalid);
            UpdateShaderState();
        }

        /// <summary>
        /// Records the current spot as the last good one without any collision or bounds check.
        /// </summary>
        public void SetValid()
        {
            locationStatus.SetValid(LocalPosition, LocalOrientation);
        }

        public override void Destroy()
        {
            // Tears down every cached direction before destroying the game object.
            for (int i = 0, len = directions.Count; i < len; i++)
            {
                DirectionScript direction = directions[i];
                direction.Destroy();
            }

            Destroy(UnityGameObject);
        }

        private void ApplyShade(Color color)
        {
            Shade = color;
            UpdateShaderState();
        }

        /// <summary>
        /// Tracks whether the current spot is valid, and the last valid local position and facing
        /// to return to.
        /// </summary>
        public class LocationStatus
        {
            public LocationStatus()
            {
                Valid = true;
            }

            public bool Valid { get; set; }
            public bool HasBeenValid { get; set; }
            public bool RestingInvalid { get; set; }

            public Vector3 LastGoodPosition { get; private set; }
            public int LastGoodRotation { get; private set; }

            /// <summary>
            /// Unless initial is true, HasBeenValid is kept so the last good spot can still be
            /// restored.
            /// </summary>
            public void SetInvalid(bool initial = false)
            {
                Valid = false;
                if (initial)
                {
                    HasBeenValid = false;
                }
            }

            /// <summary>
            /// Any valid spot also clears RestingInvalid and replaces the stored last good position
            /// and rotation.
            /// </summary>
            public void SetValid(Vector3 position, int rotation)
            {
                Valid = true;
                HasBeenValid = true;
                RestingInvalid = false;
                LastGoodPosition = position;
                LastGoodRotation = rotation;
            }
        }
    }
}
