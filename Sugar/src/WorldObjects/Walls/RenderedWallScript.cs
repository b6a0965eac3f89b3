/*
 * Drives the scene side of one wall. It rebuilds the wall's full and collapsed meshes through
 * NewWallRenderer, sizes its colliders, keeps the interior and exterior face textures, and
 * switches between raised and collapsed views. A rebuild is either deferred with UpdateNeeded,
 * which LateUpdate carries out once per frame, or run at once with UpdateImmediately. Each rebuild
 * replaces the face objects, so the stored textures and the collapsed state are reapplied to the
 * new ones. Door overlaps are recomputed for this wall and for the walls it overlaps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

using Sugar.Common;

namespace Sugar.WorldObjects.Walls
{
    public class RenderedWallScript : RenderedObjectScript, IDragHandler, IScrollHandler
    {
        /// <summary>
        /// Set by each rebuild from the renderer result. SetTexture, Raise and Collapse use these
        /// objects, so a rebuild must have run first.
        /// </summary>
        public GameObject collapsedObject;
        public GameObject fullObject;
        public GameObject fullExternalFaceObject;
        public GameObject fullInternalFaceObject;
        public GameObject collapsedExternalFaceObject;
        public GameObject collapsedInternalFaceObject;

        /// <summary>
        /// A pending rebuild request and its shared-walls flag, consumed by the next LateUpdate.
        /// </summary>
        private bool updateNeeded = false;
        private bool updateShared = false;

        /// <summary>
        /// Kept so each rebuild can reapply the last textures to the newly created face objects.
        /// </summary>
        private Texture interiorTexture;
        private Texture exteriorTexture;

        private Vector2 interiorTextureSize;
        private Vector2 exteriorTextureSize;

        public bool Collapsed { get { return collapsed; } }
        private bool collapsed = false;

        public WallClicker WallClicker { get; set; }
        public WallController WallController { get; set; }
        public override BaseController Controller { get { return WallController; } }

        public LocalGridScript ExteriorLocalGrid { get; set; } // Movement plane that owns this world object.

        // Interface IScrollHandler
        public void OnScroll(PointerEventData data)
        {
            Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
        }

        // Interface IDragHandler
        public void OnDrag(PointerEventData data)
        {
            Application.SystemServices.SceneResources.InputManagerScript.HandleDrag(data.delta);
        }

        void LateUpdate()
        {
            // To leverage GameObject pooling, GameObjects are destroyed after wall move, rotate, or resize. 
            // But the rendering still crashes if performed in OnEndDrag, OnEndMove, OnRotateUp.
            // I suspect it's because some of the animation actions are tweened without note
            // and take multiple frames to complete.
            // Whatever it is, it's easy workaround for now.
            if (updateNeeded)
            {
                // The flags are reset around the rebuild, so several UpdateNeeded calls in one
                // frame cause a single rebuild. The last call's flag wins: true followed by false
                // gives a rebuild without the shared walls.
                updateNeeded = false;
                UpdateRenderedWall(updateShared);
                updateShared = false;
            }
        }

        public void SetDirection()
        {
            SetDirection(WallController.Direction);
        }

        // Orients walls with same x,y, regardless of Length.
        public void SetDirection(string direction)
        {
            // Any other string leaves the current rotation unchanged.
            switch (direction)
            {
                case "n": // North +Z
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case "s": // South -Z
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case "e": // East +X
                    transform.localEulerAngles = new Vector3(0, 90, 0);
                    break;
                case "w": // West -X
                    transform.localEulerAngles = new Vector3(0, 270, 0);
                    break;
            }
        }

        public void UpdateNeeded(bool updateSharedWalls = false)
        {
            this.updateNeeded = true;
            this.updateShared = updateSharedWalls;
        }

        public void UpdateImmediately(bool updatedSharedWalls = false)
        {
            UpdateRenderedWall(updatedSharedWalls);
        }

        private void UpdateRenderedWall(bool updateSharedWalls)
        {
            // The old meshes are destroyed before new ones are rendered, and the face fields are
            // then pointed at the new result's objects.
            if (fullObject != null) Destroy(fullObject);
            if (collapsedObject != null) Destroy(collapsedObject);

            Material m = new Material(Common.Shaders.UnlitTexture);
			m.mainTexture = (Texture)UnityEngine.Resources.Load("topTexture", typeof(Texture2D));

            NewWallRenderer.RenderResult result = NewWallRenderer.Render(WallController);
            fullObject = result.Full;
            collapsedObject = result.Collapsed;
            fullExternalFaceObject = result.FullExternalFace;
            fullInternalFaceObject = result.FullInternalFace;
            collapsedExternalFaceObject = result.CollapsedExternalFace;
            collapsedInternalFaceObject = result.CollapsedInternalFace;


            // Set Colliders
            BoxCollider boxCollider = UnityGameObject.GetComponent<BoxCollider>();
            // The collider is centered at half the wall height and spans Length plus one depth,
            // then shrinks by twice Shrink on each axis. With Length 4 and WallDepth 0.2, the x
            // size is 4.2 less twice Shrink's x. The clicker's collider copies it.
            boxCollider.center = new Vector3(0, Sugar.Common.Constants.WallHeight / 2.0f, 0);
            boxCollider.size = (
                new Vector3(
                    WallController.Length + Sugar.Common.Constants.WallDepth, 
                    Sugar.Common.Constants.WallHeight, 
                    Sugar.Common.Constants.WallDepth) 
                - 2.0f *  Sugar.Common.Constants.Shrink);

            WallClicker.BoxCollider.center = boxCollider.center;
            WallClicker.BoxCollider.size = boxCollider.size;

            if (interiorTexture != null) SetTexture(interiorTexture, interiorTextureSize, true);
            if (exteriorTexture != null) SetTexture(exteriorTexture, exteriorTextureSize, false);

            // Reapplies the stored view to the new objects and sets the clicker collider height to
            // match.
            if (collapsed) this.Collapse();
            else this.Raise();

            // Door overlaps are recomputed for this wall and for every wall it overlaps, even when
            // updateSharedWalls is false.
            WallController.DoorOverlaps = WallController.FindDoorOverlaps();

            if (WallController.WallOverlaps != null)
            {
                foreach (WallController w in WallController.WallOverlaps.Select(o => o.OtherWall))
                {
                    List<DoorOverlap> otherWallOverlaps = w.FindDoorOverlaps();
                    w.DoorOverlaps = otherWallOverlaps;
                }
            }

            if (updateSharedWalls && WallController.WallOverlaps != null)
            {
                foreach (WallOverlap overlap in WallController.WallOverlaps)
                {
                    // Neighbours are rebuilt with false, so the update does not spread past direct
                    // overlaps or come back to this wall.
                    overlap.OtherWall.RenderedWall.UpdateImmediately(false);
                }
            }
            if (WallController.Space != null)
            {
                Utility.SetVisible(UnityGameObject, WallController.Space.RenderedSpace.IsVisible);
            }
        }


        public void UpdateLocalGrids()
        {
            // The interior plane spans Length minus one depth, shifted back by half that span and
            // half a depth inward. With Length 4 and WallDepth 0.2, it covers 3.8, offset -1.9 in
            // x and -0.1 in z. Bounds are converted to tiles with TilesPerMeter.
            LocalGrid.MovementBounds = new Vector3(WallController.Length - Constants.WallDepth, Constants.WallHeight, 0) * Constants.TilesPerMeter;
            LocalGrid.OriginToMovementPlaneOffset = new Vector3((WallController.Length - Constants.WallDepth) / -2, 0, -1 * (Constants.WallDepth) / 2);
            ExteriorLocalGrid.MovementBounds = new Vector3(WallController.Length + Constants.WallDepth, Constants.WallHeight, 0) * Constants.TilesPerMeter;
            // The exterior plane uses Length plus one depth and an offset of half a depth toward the
            // outside, mirroring the interior plane.
            ExteriorLocalGrid.OriginToMovementPlaneOffset = new Vector3((WallController.Length + Constants.WallDepth) / -2, 0, (Constants.WallDepth) / 2);
        }

        public void SetTexture(Texture texture, Vector2 textureSize, bool isInterior)
        {
            if (isInterior)
            {
                interiorTexture = texture;
                interiorTextureSize = textureSize;
            }
            else
            {
                exteriorTexture = texture;
                exteriorTextureSize = textureSize;
            }
            // The texture size is stored as passed, so a rebuild reapplies it unchanged; only the
            // copy used for scaling loses its sign.
            textureSize = new Vector2(Mathf.Abs(textureSize.x), Mathf.Abs(textureSize.y));

            // Scale is the wall size in tiles divided by the texture size, so the texture repeats
            // across the face. With Length 4 and TilesPerMeter 2, the wall is 8 tiles wide, or 6
            // on the interior after the 2-tile cutout, and a texture 2 tiles wide repeats 3 times.
            Vector2 wallSize = new Vector2(Mathf.Abs(WallController.Length) * Constants.TilesPerMeter, Constants.WallHeightTiles);
            if (isInterior)
            {

                wallSize.x -= 2f; // Cutout for cross-section.
            }
            else
            { // Exterior
                wallSize.x += 2f; // Cutout for cross-section.
            }
            Vector2 scale = new Vector2(wallSize.x / textureSize.x, wallSize.y / textureSize.y);
            Material material = new Material(Shaders.Diffuse);
            material.mainTexture = texture;
            material.mainTextureScale = scale;

            // The full and collapsed faces share one material, so switching views keeps the
            // texture.
            if (isInterior)
            {
                fullInternalFaceObject.GetComponent<Renderer>().material = material;
                collapsedInternalFaceObject.GetComponent<Renderer>().material = material;
            }
            else
            {
                fullExternalFaceObject.GetComponent<Renderer>().material = material;
                collapsedExternalFaceObject.GetComponent<Renderer>().material = material;
            }
        }

        public void Raise()
        {
            // Only the clicker's collider is resized here, to the full wall height. The script's
            // own BoxCollider keeps the size set by the rebuild.
            BoxCollider boxCollider = WallClicker.BoxCollider;
            Vector3 boxSize = boxCollider.size;
            Vector3 boxCenter = boxCollider.center;
            boxSize.y = Sugar.Common.Constants.WallHeight;
            boxCenter.y = Sugar.Common.Constants.WallHeight / 2.0f;
            boxCollider.size = boxSize;
            boxCollider.center = boxCenter;
            this.collapsedObject.SetActive(false);
            this.fullObject.SetActive(true);
            collapsed = false;
        }

        public void Collapse()
        {
            // Lowers the clicker collider to the collapsed height so clicks match the shorter
            // view.
            BoxCollider boxCollider = WallClicker.BoxCollider;
            Vector3 boxSize = boxCollider.size;
            Vector3 boxCenter = boxCollider.center;
            boxSize.y = Sugar.Common.Constants.WallCollapsedHeight;
            boxCenter.y = Sugar.Common.Constants.WallCollapsedHeight / 2.0f;
            boxCollider.size = boxSize;
            boxCollider.center = boxCenter;
            this.collapsedObject.SetActive(true);
            this.fullObject.SetActive(false);
            collapsed = true;
        }
    }
}
