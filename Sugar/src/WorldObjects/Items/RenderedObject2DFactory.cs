using System;
using System.Collections.Generic;
using Sugar.Common;
using Sugar.WorldObjects.Items.Components;
using UnityEngine;

namespace Sugar.WorldObjects.Items
{
    /// <summary>
    /// Builds an item object from its art asset: a collider of the asset's bounds (tiles, 11 a metre), a grid on
    /// its top for stacking, one sprite child per facing holding the state images, and drag and placement checks.
    /// </summary>
    public class RenderedObject2DFactory : IRenderedObject2DFactory
    {
        /// <summary>
        /// The art has front and back images; east and west show them mirrored.
        /// </summary>
        private static readonly Dictionary<string, Direction[]> facings = new Dictionary<string, Direction[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "front", new[] { Direction.South, Direction.East } },
            { "back", new[] { Direction.North, Direction.West } },
            { "south", new[] { Direction.South } },
            { "east", new[] { Direction.East } },
            { "north", new[] { Direction.North } },
            { "west", new[] { Direction.West } }
        };

        private readonly Dictionary<string, ArtAssetObject> itemRepository;
        private readonly ITextureRepository textureRepository;

        public RenderedObject2DFactory(Dictionary<string, ArtAssetObject> itemRepository, ITextureRepository textureRepository)
        {
            this.itemRepository = itemRepository;
            this.textureRepository = textureRepository;
        }

        /// <summary>
        /// Repository keys are lower case; an unknown name throws KeyNotFoundException.
        /// </summary>
        public IRenderedObject2D CreateRenderedObject2D(string name)
        {
            return CreateRenderedObject2D(itemRepository[name.ToLower()]);
        }

        public IRenderedObject2D CreateRenderedObject2D(ArtAssetObject toolData)
        {
            return Create(toolData, false);
        }

        /// <summary>
        /// A stand-in of the item shown while it waits to be placed: it cannot be dragged.
        /// </summary>
        public IRenderedObject2D CreateGhost(ArtAssetObject toolData)
        {
            return Create(toolData, true);
        }

        private RenderedObject2DScript Create(ArtAssetObject toolData, bool ghost)
        {
            var gameObject = new GameObject(toolData.Name);
            gameObject.layer = LayerMask.NameToLayer("Object2D");

            // Bounds may be signed; the box spans from the pivot to the far corner.
            Vector3 bounds = toolData.Bounds.ToVector3() / Constants.TilesPerMeter;
            Vector3 size = new Vector3(Mathf.Abs(bounds.x), Mathf.Abs(bounds.y), Mathf.Abs(bounds.z));
            var collider = gameObject.AddComponent<BoxCollider>();
            collider.size = size - Constants.Shrink;
            collider.center = bounds / 2f;

            var item = gameObject.AddComponent<RenderedObject2DScript>();
            item.Bounds = bounds;

            var grid = gameObject.AddComponent<LocalGridScript>();
            grid.RenderedObject = item;
            grid.MovementFace = CubemapFace.PositiveY;
            grid.OriginToMovementPlaneOffset = new Vector3(Mathf.Min(0, bounds.x), size.y, Mathf.Min(0, bounds.z));
            grid.MovementBounds = new Vector3(size.x, 0, size.z) * Constants.TilesPerMeter;
            item.LocalGrid = grid;

            item.selectedMesh = gameObject.AddComponent<SelectionMeshScript>();
            gameObject.AddComponent<InvalidLocationCheckScript>();
            if (!ghost)
            {
                gameObject.AddComponent<DraggableObject2DScript>().RenderedObject2D = item;
            }
            item.ShaderSelector = new Object2DShaderSelector(item);

            var firstState = AddDirections(item, toolData);
            item.SetCameraOrientation(0);
            // A new object shows its first image, as its prefab would.
            if (firstState != null)
            {
                item.SetState(firstState);
            }
            return item;
        }

        private string AddDirections(RenderedObject2DScript item, ArtAssetObject toolData)
        {
            string firstState = null;
            var directions = new Dictionary<Direction, DirectionScript>();
            foreach (var image in toolData.Images ?? new List<Image>())
            {
                Direction[] targets;
                var texture = textureRepository.GetTexture(image.FileId);
                if (image.Facing == null || !facings.TryGetValue(image.Facing, out targets) || texture == null)
                {
                    continue;
                }
                for (int i = 0; i < targets.Length; i++)
                {
                    DirectionScript direction;
                    if (!directions.TryGetValue(targets[i], out direction))
                    {
                        direction = DirectionScript.Create(item, toolData, targets[i]);
                        directions.Add(targets[i], direction);
                    }
                    var position = image.Position == null ? Vector2.zero : new Vector2(image.Position.X, image.Position.Y);
                    var sprite = ItemSprite.Create(direction.UnityGameObject, texture, position, toolData, i > 0);
                    sprite.Frame = image.Frame;
                    sprite.DisplayTime = image.DisplayTime;
                    direction.AddImage(image.State ?? "Normal", sprite);
                    firstState = firstState ?? image.State ?? "Normal";
                }
            }
            return firstState;
        }
    }
}
