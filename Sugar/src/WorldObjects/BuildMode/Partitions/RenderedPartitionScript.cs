/*
 * Draws one room wall in build mode and lets the user drag it to resize its room. The wall is a
 * flat textured quad with a box collider, two arrow children and a drag handle that stays inactive
 * until Select. Initialize must run after PartitionController is set. During a drag, OnDragPress
 * highlights the wall and its corners, and OnDragMove turns the snapped motion into a clamped
 * signed amount and hands it to the room controller. It then shades the room by validity and
 * refreshes the cost, and OnDragStop asks for a snap-back after an invalid location. The script
 * also finds collinear walls of other rooms and measures wall and door overlaps against them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects.Walls;
using UnityEngine;
using UnityEngine.EventSystems;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public class RenderedPartitionScript : RenderedObjectScript, IScrollHandler
    {
        /// <summary>
        /// Arrow size in tiles; CreateArrow converts it to meters for the mesh and collider, and
        /// CreateMesh uses half of each to place the arrows.
        /// </summary>
        private const float arrowWidthTiles = 4;
        private const float arrowDepthTiles = 2.5f;

        /// <summary>
        /// Static, so every partition shares one copy of each texture, loaded by the first
        /// instance's Awake.
        /// </summary>
        private static Texture activeCornerTexture, activeWallTexture, inactiveWallTexture;
        private Draggable draggableScript;
        private GameObject dragger;

        /// <summary>
        /// Set by UpdateMesh from the controller length; GetStart and GetEnd read it, so they
        /// reflect the last UpdateMesh call.
        /// </summary>
        public int LengthTiles;
        public PartitionController PartitionController { get; set; }

        public override BaseController Controller
        {
            get { return PartitionController; }
        }

        public PartitionArrowScript UpArrow { get; set; }
        public PartitionArrowScript DownArrow { get; set; }

        private void Awake()
        {
            // Loads the textures only once, because the fields are static.
            if (activeCornerTexture == null)
            {
                activeCornerTexture = Resources.Load<Texture2D>("ActiveCornerTexture");
                activeWallTexture = Resources.Load<Texture2D>("ActiveWallTexture");
                inactiveWallTexture = Resources.Load<Texture2D>("InactiveWallTexture");
            }
        }

        /// <summary>
        /// Scroll events that hit this wall's colliders are handed to the shared input manager's
        /// scroll handling.
        /// </summary>
        public void OnScroll(PointerEventData data)
        {
            Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
        }

        /// <summary>
        /// CreateDrag must come first: CreateMesh ends in UpdateMesh, which resizes the dragger's
        /// collider through draggableScript. Deselect then leaves the dragger inactive.
        /// </summary>
        public void Initialize()
        {
            CreateDrag(gameObject);
            CreateMesh();
            Deselect();
        }

        public void Destroy()
        {
            // Destroys the whole game object, which takes the arrow and dragger children with it.
            Destroy(UnityGameObject);
        }

        /// <summary>
        /// Adds the renderer, material, filter and collider that UpdateMesh fills in later. The
        /// wall starts with the inactive texture in the unselected render queue.
        /// </summary>
        private void CreateMesh()
        {
            gameObject.AddComponent<MeshRenderer>();
            Renderer.material = new Material(Shaders.OrderedUnlitTexture);
            Renderer.material.mainTexture = inactiveWallTexture;
            Renderer.material.renderQueue = RenderOrders.BuildMode.UnselectedPartition;
            gameObject.AddComponent<MeshFilter>();
            gameObject.AddComponent<BoxCollider>();

            // Translate works in the arrow's local space; for a 4 by 2.5 tile arrow it shifts 2
            // tiles along -x and 1.25 tiles along +z, centering the arrow on the wall.
            UpArrow = CreateArrow();
            UpArrow.transform.Translate(new Vector3(-arrowWidthTiles/2/Constants.TilesPerMeter, 0, Constants.ToMeters(arrowDepthTiles/2)));

            DownArrow = CreateArrow();
            // Rotating 180 degrees first makes the same local shift mirror the second arrow onto
            // the opposite side of the wall.
            DownArrow.transform.Rotate(Vector3.up, 180);
            DownArrow.transform.Translate(new Vector3(-arrowWidthTiles/2/Constants.TilesPerMeter, 0, Constants.ToMeters(arrowDepthTiles/2)));

            SetArrowState(ArrowState.Disabled);
            UpdateMesh();
        }

        /// <summary>
        /// Builds a child at the wall's origin with its own mesh, collider and transparent arrow
        /// material, and links the arrow back to this partition.
        /// </summary>
        private PartitionArrowScript CreateArrow()
        {
            var go = new GameObject("Arrow");
            go.transform.parent = gameObject.transform;
            go.transform.localPosition = Vector3.zero;
            var script = go.AddComponent<PartitionArrowScript>();
            MeshRenderer renderer = script.gameObject.AddComponent<MeshRenderer>();
            script.RenderedPartitionScript = this;

            float width = arrowWidthTiles/Constants.TilesPerMeter;
            float height = Constants.OneTileInMeters;
            float depth = arrowDepthTiles/Constants.TilesPerMeter;

            var collider = go.AddComponent<BoxCollider>();
            // The collider is 1.3 times the drawn width and depth and one tile tall, centered on
            // the quarter the arrow spans from the child's origin.
            collider.size = new Vector3(width*1.3f, height, depth*1.3f);
            collider.center = new Vector3(width/2, 0, depth/2);

            Utility.AddMesh(go, width, depth);

            renderer.material = new Material(Shaders.OrderedUnlitTransparent);
            renderer.material.mainTexture = Resources.Load<Texture2D>("ArrowTexture");
            renderer.material.renderQueue = RenderOrders.BuildMode.Arrows;

            return script;
        }

        /// <summary>
        /// The dragger carries its own collider and moves this partition's object at half the
        /// pointer motion; its collider size is set later by UpdateDraggerMesh.
        /// </summary>
        private void CreateDrag(GameObject dragObject)
        {
            dragger = new GameObject("Dragger");
            dragger.AddComponent<BoxCollider>();
            dragger.transform.parent = gameObject.transform;
            draggableScript = dragger.AddComponent<Draggable>();
            draggableScript.MoveFactor = .5f;
            draggableScript.MoveObject = UnityGameObject;
            draggableScript.Parent = Application.SystemServices.SystemManager.WorldsManager.WorldController;
            draggableScript.OnDragPress = OnDragPress;
            draggableScript.OnDragMove = OnDragMove;
            draggableScript.OnDragStop = OnDragStop;
            dragger.SetActive(false);
        }

        /// <summary>
        /// Plays the invalid sound and requests a snap-back only when the final drag location was
        /// invalid; otherwise returns the result unchanged.
        /// </summary>
        private Draggable.DragStopResult OnDragStop(Draggable.DragStopArgs args)
        {
            var result = new Draggable.DragStopResult();
            if (!args.ValidLocation)
            {
                Application.SystemServices.AudioManager.PlaySound("invalid");
                result.SnapBack = true;
            }
                
            return result;
        }

        /// <summary>
        /// Does nothing unless the wall's room is selected. In that case the result is returned
        /// unchanged.
        /// </summary>
        private Draggable.DragMoveResult OnDragMove(Draggable.DragMoveArgs args)
        {
            var result = new Draggable.DragMoveResult();
            
            if (PartitionController.RoomController.Selected)
            {
                // The snapped world motion is expressed in the wall's own axes. Only its local z,
                // across the wall, matters, scaled by -2: a local z change of -0.5 m gives an
                // amount of 1.0.
                var inverse = transform.InverseTransformDirection(args.ChangeSnapped);
                float amount = inverse.z*-2;
                amount = CheckDistance(amount, draggableScript);

                // Clamped amounts within 0.0001 of zero are reported as NoMove, so the room is not
                // updated.
                if (Math.Abs(amount) > 0.0001)
                {
                    string direction = PartitionController.Direction.ToLower();
                    // West and east walls move the room along x, all other directions along z.
                    bool horizontal = direction == "w" || direction == "e";
                    Vector3 vectorAmount = horizontal
                                ? new Vector3(amount, 0, 0)
                                : new Vector3(0, 0, amount);

                    PartitionController.RoomController.PartitionMoved(PartitionController, amount, vectorAmount,
                                                                      PartitionController.Anchored);
                    // An anchored move also shifts the whole room object by the amount along the
                    // wall's local -z.
                    if (PartitionController.Anchored)
                    {
                        var go = PartitionController.RoomController.RenderedObject.UnityGameObject;
                        go.transform.position += transform.TransformDirection(new Vector3(0, 0, -amount));
                    }

                    // The location counts as valid only when the room has no collision and this
                    // wall's collider is fully inside the world grid; the grid check can overturn
                    // the collision result.
                    if (!PartitionController.RoomController.RenderedRoom.CheckCollision())
                    {
                        result.ValidLocation = true;
                    }

                    IRenderedObject rObject = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject;
                    Bounds plateBounds = UnityGameObject.GetComponent<BoxCollider>().bounds;
                    if (rObject.LocalGrid.CheckAgainstBounds(plateBounds) != Rectangle.BoundsCheck.Inside)
                    {
                        result.ValidLocation = false;
                    }

                    if(result.ValidLocation)
					{
						PartitionController.RoomController.RenderedRoom.ShadeRest();
					}
                    else
					{
						PartitionController.RoomController.RenderedRoom.ShadeInvalid();
					}

                    Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController.SelectedRoom.UpdateCost();
                }
                else
                {
                    result.NoMove = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Highlights only while the room is selected; args.Down chooses highlighted or plain
        /// textures for the wall and its corners.
        /// </summary>
        private void OnDragPress(Draggable.DragPressArgs args)
        {
            if (PartitionController.RoomController.Selected)
            {
                SelectWall(args.Down);
                SelectCorners(args.Down);
            }
            
        }

        /// <summary>
        /// Returns the amount unchanged when it is within 0.001 of zero. Otherwise it limits the
        /// move so the distance to the opposite wall stays within the room's minimum and maximum.
        /// </summary>
        private float CheckDistance(float amount, Draggable draggableScript)
        {
            var result = amount;

            if (amount <= 0.001 && amount >= -0.001)
            {
                return result;
            }

            var partitionController = PartitionController.RoomController.GetOppositePartition(PartitionController.Direction);
            Vector3 oppositePosition = partitionController.RenderedObject.UnityGameObject.transform.position;
            Vector3 oppositeLocalPosition = transform.InverseTransformPoint(oppositePosition);

            // Predicted separation after the move, measured along this wall's local z to the
            // opposite partition.
            float distance = oppositeLocalPosition.z + amount;
            
            float minMeters = Constants.ToMeters(Constants.MinimumWallDistanceTiles);
            int maxTiles = PartitionController.RoomController.MaximumWallDistanceTiles;

            // A maximum of zero or less means no upper limit. Reaching the limit trims the amount
            // so the distance lands on it exactly, stops the drag and removes the highlight; with
            // a 4 m maximum and the opposite wall at 3.5 m, an amount of 1 becomes 0.5.
            if (maxTiles > 0)
            {
                float maxMeters = Constants.ToMeters(maxTiles);

                if (Constants.ToTiles(distance) >= maxTiles)
                {
                    result = maxMeters - oppositeLocalPosition.z;
                    draggableScript.ForceStopDragging(true);
                    SelectWall(false);
                    SelectCorners(false);
                }
            }

            // Checked after the maximum, so if both apply the minimum wins; the drag is stopped
            // with false here rather than true.
            if (distance < minMeters)
            {
                result = minMeters - oppositeLocalPosition.z;
                draggableScript.ForceStopDragging(false);
                SelectWall(false);
                SelectCorners(false);
            }

            return result;
        }

        /// <summary>
        /// Flat quad at y 0 spanning ±length/2 on x and ±depth on z. UV v runs along x, so the
        /// texture's second scale component repeats it along the wall.
        /// </summary>
        private Mesh CreateMesh(float length, float depth)
        {
            var vertices = new Vector3[4];
            var uvs = new Vector2[4];
            var tri = new[] {0, 1, 2, 0, 2, 3};

            float height = 0;

            float length2 = length/2;
            vertices[0] = new Vector3(-length2, height, depth);
            vertices[1] = new Vector3(length2, height, depth);
            vertices[2] = new Vector3(length2, height, -depth);
            vertices[3] = new Vector3(-length2, height, -depth);

            uvs[0] = new Vector2(0, 0);
            uvs[1] = new Vector2(0, 1);
            uvs[2] = new Vector2(1, 1);
            uvs[3] = new Vector2(1, 0);

            var mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = tri;
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();

            return mesh;
        }

        public void UpdateMesh()
        {
            // The quad is one wall depth shorter than the controller length, and the half depth
            // given to CreateMesh makes it one wall depth wide.
            float length = PartitionController.Length - Constants.WallDepth;
            LengthTiles = PartitionController.Length.ToTiles();
            float depth = Constants.WallDepth/2;
            MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
            meshFilter.mesh = CreateMesh(length, depth);

            // Repeats the texture (LengthTiles - 2) / 2 times along the wall; a 10 tile wall gives
            // 4 repeats.
            Renderer.material.mainTextureScale = new Vector2(1, (LengthTiles - 2)/2.0f);

            var boxCollider = gameObject.GetComponent<BoxCollider>();
            // The collider is the quad length plus two wall depths, so the controller length plus
            // one wall depth, reduced by Shrink. It is one wall tall and centered at half height
            // so it rests on the floor.
            boxCollider.size = new Vector3(length + Constants.WallDepth*2, Constants.WallHeight, Constants.WallDepth) -
                               Constants.Shrink;
            boxCollider.center = new Vector3(0, Constants.WallHeight/2, 0);

            UpdateDraggerMesh(length);
        }

        /// <summary>
        /// The drag collider matches the quad length, is one tile tall and twice the wall depth
        /// across, giving a wider grip than the wall.
        /// </summary>
        private void UpdateDraggerMesh(float length)
        {
            var go = draggableScript.gameObject;
            float width = Constants.WallDepth*2;

            BoxCollider collider = go.GetComponent<BoxCollider>();
            collider.size = new Vector3(length, Constants.OneTileInMeters, width);
        }

        public void SetArrowState(ArrowState state)
        {
            UpArrow.SetState(state);
            DownArrow.SetState(state);
        }

        /// <summary>
        /// Only swaps the texture on the wall's own material; shading from the Shade methods is
        /// separate.
        /// </summary>
        public void SelectWall(bool selected)
        {
            var meshRenderer = UnityGameObject.GetComponent<MeshRenderer>();
            if (selected)
            {
                meshRenderer.material.mainTexture = RenderedPartitionScript.activeWallTexture;
            }
            else
            {
                meshRenderer.material.mainTexture = RenderedPartitionScript.inactiveWallTexture;
            }
        }

        /// <summary>
        /// Selected corners get the corner texture, unselected ones the inactive wall texture.
        /// </summary>
        public void SelectCorners(bool selected)
        {
            foreach (var o in PartitionController.AdjacentCorners)
            {
                var mesh = o.GetComponent<MeshRenderer>();
                if (selected)
                {
                    mesh.material.mainTexture = activeCornerTexture;
                }
                else
                {
                    mesh.material.mainTexture = inactiveWallTexture;
                }
            }
        }

        /// <summary>
        /// Collects partitions of other rooms whose colliders intersect this wall's collider and
        /// whose left axis is within about 26 degrees of parallel or antiparallel to this one
        /// (|dot| above 0.9).
        /// </summary>
        public List<PartitionController> GetCollinearPartitions()
        {
            var list = new List<PartitionController>();
            Bounds bounds = UnityGameObject.GetComponent<BoxCollider>().bounds;
            Vector3 localLeft = UnityGameObject.transform.TransformDirection(Vector3.left);
            foreach (PartitionController partition in Application.SystemServices.SystemManager.BuildModeManager.PartitionManager.Controllers)
            {
                if (partition.RoomController != PartitionController.RoomController)
                {
                    GameObject go = partition.RenderedObject.UnityGameObject;
                    Bounds partitionBounds = go.GetComponent<BoxCollider>().bounds;
                    if (bounds.Intersects(partitionBounds))
                    {
                        var oLocalLeft = go.transform.TransformDirection(Vector3.left);
                        float dot = Vector3.Dot(localLeft, oLocalLeft);
                        if (Math.Abs(dot) > 0.9)
                        {
                            list.Add(partition);
                        }
                    }
                }
            }

            return list;
        }

        public List<WallOverlap> FindWallOverlaps()
        {
            return FindWallOverlaps(GetCollinearPartitions());
        }

        /// <summary>
        /// Takes the collinear list as a parameter so one search can serve both wall and door
        /// overlaps. Keeps overlaps longer than 0.01 and records shared edges for each.
        /// </summary>
        public List<WallOverlap> FindWallOverlaps(IEnumerable<PartitionController> collinearPartitions)
        {
            var list = new List<WallOverlap>();
            foreach (PartitionController other in collinearPartitions)
            {
                var wallOverlap = FindWallOverlap(other);
                if (wallOverlap.Length > .01)
                {
                    list.Add(wallOverlap);

                    CheckForSharedEdges(other);
                }
            }
            return list;
        }

        /// <summary>
        /// Measures the overlap of both full partition lengths and pairs it with the other
        /// partition's wall controller.
        /// </summary>
        private WallOverlap FindWallOverlap(PartitionController otherPartition)
        {
            var interiorOverlap = Utility.FindOverlap(transform, PartitionController.Length, otherPartition.RenderedObject.UnityGameObject.transform, otherPartition.Length, false, true);
            var otherWallOverlap = new WallOverlap(interiorOverlap, otherPartition.WallController);

            return otherWallOverlap;
        }

        public List<DoorOverlap> FindDoorOverlaps()
        {
            return FindDoorOverlaps(GetCollinearPartitions());
        }

        /// <summary>
        /// Tests every door on every collinear wall and keeps overlaps longer than 0.01, each
        /// tagged with the wall that holds the door.
        /// </summary>
        public List<DoorOverlap> FindDoorOverlaps(IEnumerable<PartitionController> collinearPartitions)
        {
            var list = new List<DoorOverlap>();
            var walls = collinearPartitions.Select(p => p.WallController);
            foreach (WallController controller in walls)
            {
                foreach (var door in controller.Doors)
                {
                    var doorOverlap = FindDoorOverlap(door, controller);
                    if (doorOverlap.Length > .01)
                    {
                        list.Add(doorOverlap);
                    }
                }
            }
            return list;
        }

        private DoorOverlap FindDoorOverlap(Items.ItemController door, WallController otherWallController)
        {
            // Uses this partition's interior length and the door's width from Bounds.x, negated
            // and converted to meters.
            var overlap = Utility.FindOverlap(transform, Constants.ToInteriorLength(PartitionController.Length),
                door.RenderedObject.UnityGameObject.transform, -Constants.ToMeters(door.Bounds.x), false, false);

            var doorOverlap = new DoorOverlap(overlap, door, otherWallController);

            return doorOverlap;
        }

        /// <summary>
        /// Only the wall with the lower Id writes, so a pair whose walls each run this records the
        /// shared source once.
        /// </summary>
        private void CheckForSharedEdges(PartitionController otherPartition)
        {
            var wallController = PartitionController.WallController;
            var otherWallController = otherPartition.WallController;

            if (wallController.Id < otherWallController.Id)
            {
                Vector3 start = GetStart();
                Vector3 end = GetEnd();
                Vector3 otherStart = otherPartition.RenderedPartition.GetStart();
                Vector3 otherEnd = otherPartition.RenderedPartition.GetEnd();
                // Unity's Vector3 equality allows tiny differences. A meeting point at this wall's
                // start marks the partition adjacent there as sharing its start with this wall;
                // the end case mirrors it.
                if (start == otherEnd)
                {
                    var adjacent = PartitionController.GetAdjacentPartition(true);
                    adjacent.WallController.SharedStartSource = wallController;
                }

                if (end == otherStart)
                {
                    var adjacent = PartitionController.GetAdjacentPartition(false);
                    adjacent.WallController.SharedEndSource = wallController;
                }

            }
        }

        /// <summary>
        /// World position of the wall's start, half of LengthTiles in meters along local -x; it
        /// uses the tile-rounded full length, not the shortened quad.
        /// </summary>
        public Vector3 GetStart()
        {
            var other = new Vector3(-Constants.ToMeters(LengthTiles) / 2, 0, 0);
            other = transform.TransformPoint(other);

            return other;
        }

        public Vector3 GetEnd()
        {
            var other = new Vector3(Constants.ToMeters(LengthTiles) / 2, 0, 0);
            other = transform.TransformPoint(other);

            return other;
        }

        #region Selection

        /// <summary>
        /// The dragger, and with it dragging, is active only between Select and Deselect.
        /// </summary>
        public void Select()
        {
            dragger.SetActive(true);
        }

        public void Deselect()
        {
            dragger.SetActive(false);
        }

        /// <summary>
        /// Restores the base shader with white parameters on the wall and its adjacent corners;
        /// ShadeValid and ShadeInvalid use a transparent colored shader in blue or red.
        /// </summary>
        public void ShadeRest()
        {
            Shader shader = GetShader();
            Utility.SetShader(gameObject, shader, Shaders.WhiteParams);
            foreach (var o in PartitionController.AdjacentCorners)
            {
                Utility.SetShader(o, shader, Shaders.WhiteParams);
            }
        }

        public void ShadeValid()
        {
            Utility.SetShader(gameObject, Shaders.GenericColoredTransparent, Shaders.BlueParams);
            foreach (var o in PartitionController.AdjacentCorners)
            {
                Utility.SetShader(o, Shaders.GenericColoredTransparent, Shaders.BlueParams);
            }
        }

        public void ShadeInvalid()
        {
            Utility.SetShader(gameObject, Shaders.GenericColoredTransparent, Shaders.RedParams);
            foreach (var o in PartitionController.AdjacentCorners)
            {
                Utility.SetShader(o, Shaders.GenericColoredTransparent, Shaders.RedParams);
            }
        }

        protected Shader GetShader()
        {
            return Shaders.OrderedUnlitTexture;
        }

        #endregion
    }
}
