/*
 * Sizes a room's floor area to its interior in tiles, scaling the object and repeating the texture
 * once per tile, and resizes again whenever room changes are applied.
 */
using Sugar.Common;
using UnityEngine;
using Application = Sugar.Application;
using Object = UnityEngine.Object;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class AreaScript : RoomComponentScript
    {
        public Vector2 Size { get; set; }

        /// <summary>
        /// A 5 by 3 tile interior scales the object 5 by 3 and repeats the texture 5 by 3 times;
        /// Size keeps those tile counts.
        /// </summary>
        public virtual void Resize(int interiorWidthTiles, int interiorDepthTiles)
        {
            transform.localScale = new Vector3(interiorWidthTiles, 1, interiorDepthTiles);

            var meshRenderer = GetComponent<MeshRenderer>();
            meshRenderer.material.mainTextureScale = new Vector2(interiorWidthTiles, interiorDepthTiles);

            Size = new Vector2(interiorWidthTiles, interiorDepthTiles);
        }

        public override void ChangesApplied(int interiorWidthTiles, int interiorDepthTiles)
        {
            Resize(interiorWidthTiles, interiorDepthTiles);
        }
    }
}
