/*
 * Builds the Unity object hierarchies that represent a room in build mode. Create makes a room
 * root with a box collider, three stacked textured area layers, a label container holding one or
 * two text labels, and a move plate. The labels must exist before the move plate because the plate
 * is parented to the label container. CreatePreview is independent of Create: it builds a loose
 * preview object with a wall for each partition and a floor. It then retextures every mesh
 * renderer under that object, sorting them into floor and walls.
 */
using Sugar.Common;
using UnityEngine;


namespace Sugar.WorldObjects.BuildMode.Rooms
{
    public class RenderedRoomFactory
    {
        /// <summary>
        /// Side length of the move plate before conversion through Constants.ToMeters; the plate's
        /// mesh, position and collider are all derived from the converted value.
        /// </summary>
        private const float movePlateSize = 13.5f;
        
        
        public RenderedRoomScript Create(string roomName)
        {
            var roomObjectName = string.Format("Room ({0})", roomName);
            var roomObject = new GameObject(roomObjectName);
            var roomScript = roomObject.AddComponent<RenderedRoomScript>();
            
            CreateCollider(roomObject);
            CreateAreas(roomObject);
            
            // The container is returned so the move plate can be parented under it and inherit its
            // rotation.
            var labelContainer = CreateLabels(roomObject, roomName);
            
            CreateMovePlate(labelContainer);
            
            return roomScript;
        }

        private void CreateCollider(GameObject roomObject)
        {
            roomObject.AddComponent<BoxCollider>();
        }

        private void CreateAreas(GameObject roomObject)
        {
            // One converted unit, applied on both x and z, shifts the whole area container
            // relative to the room root.
            var offset = Constants.ToMeters(1);
            
            var areasContainer = new GameObject("Areas");
            areasContainer.transform.parent = roomObject.transform;
            areasContainer.transform.localPosition = new Vector3(offset, 0, offset);
            
            // All three areas sit at the same local position and differ only in texture and render
            // queue, so the RenderOrders values decide which one draws over the others.
            var current = CreateArea(areasContainer, "Current", "CurrentTexture", RenderOrders.BuildMode.UnselectedCurrent);
            var original = CreateArea(areasContainer, "Original", "OriginalTexture", RenderOrders.BuildMode.UnselectedOriginal);
            var unchanged = CreateArea(areasContainer, "Unchanged", "InactiveTexture", RenderOrders.BuildMode.UnselectedUnchanged);

            current.AddComponent<Components.CurrentAreaScript>();
            original.AddComponent<Components.OriginalAreaScript>();
            unchanged.AddComponent<Components.UnchangedAreaScript>();
        }

        private GameObject CreateArea(GameObject containerObject, string name, string texture, int order)
        {
            var areaObject = new GameObject(name);
            areaObject.transform.parent = containerObject.transform;
            areaObject.transform.localPosition = Vector3.zero;
            
            var meshRenderer = areaObject.AddComponent<MeshRenderer>();
            // Each area gets its own new material, so setting the texture and render queue on one
            // area leaves the others unchanged.
            meshRenderer.material = new Material(Shaders.OrderedUnlitTexture);
            meshRenderer.material.mainTexture = Resources.Load<Texture2D>(texture);
            meshRenderer.material.renderQueue = order;

            Utility.AddMesh(areaObject);

            return areaObject;
        }

        private void CreateMovePlate(GameObject labelContainer)
        {
            var size = Constants.ToMeters(movePlateSize);
            var movePlateObject = new GameObject("MovePlate");
            movePlateObject.transform.parent = labelContainer.transform;
            // The offset is relative to the label container, which is rotated by Euler(90, -90,
            // 0), so the local x and y here do not match world axes.
            movePlateObject.transform.localPosition = new Vector3(-1 * size / 2, size / 2, 0);

            Utility.AddMesh(movePlateObject, size);

            movePlateObject.AddComponent<Components.MovePlateScript>();
            var meshRenderer = movePlateObject.AddComponent<MeshRenderer>();
            meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
            meshRenderer.material.mainTexture = Resources.Load<Texture2D>("MoveTexture");
            meshRenderer.material.renderQueue = RenderOrders.BuildMode.MovePlate;
            
            var boxCollider = movePlateObject.AddComponent<BoxCollider>();
            // The collider is one converted unit thick, and its center of (size/2, 0, size/2)
            // makes it span from 0 to size on the plate's local x and z rather than being centred
            // on the origin.
            boxCollider.size = new Vector3(size, Constants.ToMeters(1), size);
            boxCollider.center = new Vector3(size / 2, 0, size / 2);
        }

        /// <summary>
        /// Expects roomController.RenderedRoom to be set and each partition to have a
        /// RenderedObject, because both are dereferenced while building.
        /// </summary>
        public GameObject CreatePreview(RoomController roomController)
        {
            var previewObject = new GameObject("Preview");
            
            // create a wall for each partition
            foreach (var partition in roomController.Partitions)
            {
                CreatePreviewWall(previewObject, partition);
            }

            var previewFloor = CreatePreviewFloor(roomController, previewObject);
            
            // Runs last so that it reaches every renderer created by the wall and floor steps.
            ApplyPreviewTexture(previewObject, previewFloor);
            
            return previewObject;
        }

        private GameObject CreateLabels(GameObject roomObject, string roomName)
        {
            // The name is split on single spaces and only the first two pieces are used; "Living
            // Room" gives top "Living" and bottom "Room", and "Kitchen" gives a single top label
            // holding the whole name.
            var parts = roomName.Split(' ');
            
            var labelContainer = new GameObject("Labels");
            labelContainer.transform.parent = roomObject.transform;
            // A new room root has identity rotation at the origin, so setting the world rotation
            // here has the same effect as setting a local rotation.
            labelContainer.transform.rotation = Quaternion.Euler(90, -90, 0);
            labelContainer.AddComponent<Components.LabelContainerScript>();

            if (parts.Length > 1)
            {
                CreateTopLabel(labelContainer, parts[0]);
                CreateBottomLabel(labelContainer, parts[1]);
            }
            else
            {
                CreateTopLabel(labelContainer, roomName);
            }

            return labelContainer;
        }

        private void CreateTopLabel(GameObject labelContainer, string text)
        {
            // The label is instantiated from a prefab that must contain a UI Text child, which is
            // looked up below.
            var labelObject = Object.Instantiate(Resources.Load("BuildMode/Prefabs/RoomLabel")) as GameObject;
            labelObject.name = string.Format("Top Label ({0})", text);
            labelObject.transform.SetParent(labelContainer.transform);
            labelObject.transform.localRotation = Quaternion.identity;
           
            // The label starts at the unselected offset of 2 converted units up; the selected
            // offset of 8.75 is only stored on the label script.
            var selectedPosition = new Vector3(0, Constants.ToMeters(8.75f), 0);
            var unselectedPosition = new Vector3(0, Constants.ToMeters(2), 0);
            labelObject.transform.localPosition = unselectedPosition;

            var labelScript = labelObject.AddComponent<Components.TopLabelScript>();
            labelScript.SelectedPosition = selectedPosition;
            labelScript.UnselectedPosition = unselectedPosition;

            var uiText = labelObject.GetComponentInChildren<UnityEngine.UI.Text>();
            uiText.text = text;
            // The text is nudged 0.2 up, and the bottom label mirrors this with -0.2.
            uiText.transform.localPosition = new Vector3(0, 0.2f, 0);
        }

        private void CreateBottomLabel(GameObject labelContainer, string text)
        {
            var labelObject = Object.Instantiate(Resources.Load("BuildMode/Prefabs/RoomLabel")) as GameObject;
            labelObject.name = string.Format("Bottom Label ({0})", text);
            labelObject.transform.SetParent(labelContainer.transform);
            labelObject.transform.localRotation = Quaternion.identity;
           
            // Mirrors the top label with negated offsets, so the two labels move apart
            // symmetrically around the container.
            var selectedPosition = new Vector3(0, Constants.ToMeters(-8.75f), 0);
            var unselectedPosition = new Vector3(0, Constants.ToMeters(-2), 0);
            labelObject.transform.localPosition = unselectedPosition;

            var labelScript = labelObject.AddComponent<Components.BottomLabelScript>();
            labelScript.SelectedPosition = selectedPosition;
            labelScript.UnselectedPosition = unselectedPosition;

            var uiText = labelObject.GetComponentInChildren<UnityEngine.UI.Text>();
            uiText.text = text;
            uiText.transform.localPosition = new Vector3(0, -0.2f, 0);
        }

        private void CreatePreviewWall(GameObject previewObject, Partitions.PartitionController partition)
        {
            // Render returns a collapsed and a full variant of the wall; both are reparented and
            // placed at the partition's own local position so they overlap exactly.
            var renderResult = Walls.NewWallRenderer.Render(partition.Length, previewObject, null, false, false);
            var collapsedWall = renderResult.Collapsed;
            var fullWall = renderResult.Full;
            
            collapsedWall.transform.parent = previewObject.transform;
            fullWall.transform.parent = previewObject.transform;
            
            collapsedWall.transform.localPosition = partition.RenderedObject.UnityGameObject.transform.localPosition;
            fullWall.transform.localPosition = partition.RenderedObject.UnityGameObject.transform.localPosition;

            var direction = 0f;

            // Matching ignores case, so "S" and "s" are treated alike; "n" or any unmatched value
            // leaves the rotation at 0.
            switch (partition.Direction.ToLower())
            {
                case "s":
                    direction = 180f;
                    break;
                case "w":
                    direction = 270f;
                    break;
                case "e":
                    direction = 90f;
                    break;
            }
            
            // Rotating in Self space adds the compass angle to whatever rotation Render already
            // gave each wall.
            collapsedWall.transform.Rotate(0, direction, 0, Space.Self);
            fullWall.transform.Rotate(0, direction, 0, Space.Self);
        }

        private GameObject CreatePreviewFloor(RoomController roomController, GameObject previewObject)
        {
            var floorObject = new GameObject("Floor");
            floorObject.transform.parent = previewObject.transform;

            var areaSize = roomController.RenderedRoom.GetSize();
            
            floorObject.transform.localPosition = new Vector3(0, 0.008f, 0);
            // GetSize is in tiles, so dividing by TilesPerMeter gives meters; for example, 8 tiles
            // at 4 per meter gives a width of 2. The "WallTexture" assigned here is replaced later
            // by ApplyPreviewTexture.
            Utility.AddMesh(floorObject, areaSize.x / Constants.TilesPerMeter, areaSize.y / Constants.TilesPerMeter, "WallTexture");

            return floorObject;
        }

        private void ApplyPreviewTexture(GameObject previewObject, GameObject previewFloor)
        {
            var wallTexture = Resources.Load<Texture>("PreviewWallTexture");
            var floorTexture = Resources.Load<Texture>("PreviewFloorTexture");

            // Passing true also collects renderers on inactive objects, so whichever wall variant
            // is hidden still gets the preview texture.
            var meshRenderers = previewObject.GetComponentsInChildren<MeshRenderer>(true);

            foreach (var meshRenderer in meshRenderers)
            {
                // The floor is identified by object reference, and every other renderer, including
                // both wall variants, gets the wall texture.
                if (meshRenderer.gameObject == previewFloor)
                {
                    meshRenderer.material.mainTexture = floorTexture;
                }
                else
                {
                    meshRenderer.material.mainTexture = wallTexture;
                }
            }
        }
    }
}
