/*
 * Builds a band of tree-textured quads along one edge of the world and keeps their texture
 * mirroring and draw order matched to the camera orientation. Create makes a parent GameObject
 * with NUMBER_OF_ROWS child rows, each a centered mesh with its own renderer, and derives texture
 * scale and row depth from one shared tree texture. Two materials share that texture, a normal one
 * and a darkened build-mode one, and EnterBuildMode and ExitBuildMode swap them onto every row.
 * SetOrientation recomputes mirroring and sorting orders from LocalOrientation and the camera
 * orientation, and it needs the renderers and materials that Create sets up.
 */
using Sugar.Common;
using UnityEngine;

using System.Collections.Generic;

namespace Sugar.WorldObjects.Worlds
{
    public class WorldEdgeScript : MonoBehaviour
    {
        /// <summary>
        /// Sets the number of rows, the renderer list capacity and the span of sorting orders per
        /// edge; the base orders step by 4, so the edge bands occupy 0–3, 4–7, 8–11 and 12–15
        /// without overlap.
        /// </summary>
        public const int NUMBER_OF_ROWS = 4;

        /// <summary>
        /// Divides the horizontal texture scale and multiplies the row height.
        /// </summary>
        protected const float SCALING_FUDGE_FACTOR = 1.3f;
        protected const float ROW_OVERLAP_FACTOR = 0.45f;

        /// <summary>
        /// Loaded once by the static constructor and shared by every instance and both materials.
        /// </summary>
        protected static Texture2D treeTexture;

        /// <summary>
        /// textureOrientation selects the texture flip and sortingOrientation the base sorting
        /// order; both are recomputed by SetOrientation.
        /// </summary>
        protected int textureOrientation;
        protected int sortingOrientation;
        protected Material normalMaterial;
        protected Material buildMaterial;
        /// <summary>
        /// Unsigned scale from Create; SetOrientation applies signs to a copy and leaves this value
        /// unchanged.
        /// </summary>
        protected Vector2 absoluteTextureScale;

        public float TotalDepth { get; protected set; }

        public float SingleRowDepth { get; protected set; }

        public int LocalOrientation { get; protected set; }

        /// <summary>
        /// Index i holds the renderer of row i, which the sorting-order loop relies on.
        /// </summary>
        protected List<MeshRenderer> MeshRenderers = new List<MeshRenderer>(NUMBER_OF_ROWS);

        static WorldEdgeScript()
        {
            treeTexture = Resources.Load<Texture2D>("WorldEdgeTrees");
        }

        /// <summary>
        /// With a row height of h, rows sit at z = 0, 0.55h, 1.1h and 1.65h, so TotalDepth = h +
        /// 1.65h = 2.65h spans from the first row to the far edge of the last.
        /// </summary>
        public static WorldEdgeScript Create(string name, GameObject parentObject, float widthMeters, int localOrientation)
        {
            var grid = new GameObject(name);
            grid.transform.SetParent(parentObject.transform);
            grid.layer = LayerMask.NameToLayer("World");
            var worldEdge = grid.AddComponent<WorldEdgeScript>();

            var texture = treeTexture;

            // texture needs to be scaled appropriately. not sure why.
            var width = widthMeters * Constants.PixelsPerMeter;
            // Only x is scaled, so the texture repeats across the width and keeps a y scale of 1.
            var scale = (width / texture.width) / SCALING_FUDGE_FACTOR;

            // height will tell us total swing away from pivot point
            var height = (texture.height / Constants.PixelsPerMeter) * SCALING_FUDGE_FACTOR;
            // Row height in meters, taken from the texture's pixel height and enlarged by the
            // fudge factor.
            worldEdge.SingleRowDepth = height;

            // until we get a multi-quad object that needs a pivot point, its seems like this is what we need
            worldEdge.TotalDepth = height + height * 0.55f * 3;

            // unity probably doesn't like really small numbers.
            worldEdge.absoluteTextureScale = new Vector2(scale,1);

            worldEdge.CreateMaterials(worldEdge.absoluteTextureScale);

            for(var i = 0; i < NUMBER_OF_ROWS; i++ ) {
                var row = new GameObject(name + i);
                row.transform.SetParent(grid.transform, false);
                // Each row is pushed back by 0.55 of its height, so neighbouring rows overlap by
                // 45%; the x offset comes from GetOffset.
                row.transform.localPosition = new Vector3(GetOffset(i), 0, (height) * 0.55f *  i);
                row.transform.localRotation = Quaternion.identity;
                row.layer = LayerMask.NameToLayer("World");

                var meshFilter = row.AddComponent<MeshFilter>();
                meshFilter.mesh = Common.Utility.CreateCenteredMesh(widthMeters, height);
                var meshRenderer = row.AddComponent<MeshRenderer>();
                meshRenderer.sortingLayerName = "World";
                worldEdge.MeshRenderers.Add(meshRenderer);
            }

            // Reduced modulo 4 so orientations 4, 5 and so on wrap to 0, 1 and so on.
            worldEdge.LocalOrientation = localOrientation % 4;
            // Has to run after the rows and materials exist, because it writes to both.
            worldEdge.SetOrientation();
            worldEdge.SetMaterial(worldEdge.normalMaterial);

            return worldEdge;
        }

        private void CreateMaterials(Vector2 textureScale)
        {
            // Both materials share the tree texture, scale and WorldEdge render queue; they differ
            // in shader, tint and _Blend.
            normalMaterial = new Material(Shaders.OrderedColoredBlend);
            normalMaterial.mainTexture = treeTexture;
            normalMaterial.SetColor("_Color", new Color32(0,0,0,0));
            normalMaterial.SetFloat("_Blend", 0.55f);
            normalMaterial.SetFloat("_Transparency", 1f);
            normalMaterial.mainTextureScale = textureScale;
            normalMaterial.renderQueue = RenderOrders.WorldEdge;
            
            buildMaterial = new Material(Shaders.OrderedColored);
            buildMaterial.mainTexture = treeTexture;
            buildMaterial.SetColor("_Color", new Color(0.075f,0.095f, 0.16f));
            buildMaterial.SetFloat("_Blend", 0.92f);
            buildMaterial.SetFloat("_Transparency", 1f);
            buildMaterial.mainTextureScale = textureScale;
            buildMaterial.renderQueue = RenderOrders.WorldEdge;
        }

        public void EnterBuildMode()
        {
            SetMaterial(buildMaterial);
        }

        public void ExitBuildMode()
        {
            SetMaterial(normalMaterial);
        }
            
        /// <summary>
        /// Gives every row the same material, so all rows switch together.
        /// </summary>
        private void SetMaterial(Material material) {
            foreach(var renderer in MeshRenderers) {
                renderer.material = material;
            }
        }

        public void Resize(float widthMeters, float heightMeters)
        {
            SetOrientation();
        }

        public void SetOrientation()
        {
            // Reads the current orientation from the world camera.
            SetOrientation(Application.SystemServices.SceneResources.WorldCamera.Orientation);
        }
        
        /// <summary>
        /// For LocalOrientation 1 and camera 2: textureOrientation = (1 + 2) % 4 = 3, which flips
        /// both axes; sortingOrientation = (1 − 2 + 4) % 4 = 3, which gives base 12; camera 2
        /// leaves reversal off, so the rows get orders 12 to 15.
        /// </summary>
        public void SetOrientation(int cameraOrientation)
        {
            // Uses only the parity of LocalOrientation, so edges 0 and 2, and edges 1 and 3, share
            // a flip for the same camera.
            textureOrientation = (LocalOrientation % 2 + cameraOrientation) % 4;
            // Adding 4 keeps the result non-negative for orientations 0–3.
            sortingOrientation = (LocalOrientation - cameraOrientation + 4) % 4;
            
            var scale = absoluteTextureScale;
            var baseSortingOrder = 0;
            var reversedSortingOrder = false;
            

            switch( textureOrientation ) {
                case 0:
                    scale = new Vector2(-absoluteTextureScale.x, absoluteTextureScale.y);
                    break;
                case 1:
                    scale = new Vector2(absoluteTextureScale.x, absoluteTextureScale.y);
                    break;
                case 2:
                    scale = new Vector2(absoluteTextureScale.x, -absoluteTextureScale.y);
                    break;
                case 3:
                    scale = new Vector2(-absoluteTextureScale.x, -absoluteTextureScale.y);
                    break;
            }
            
            switch( sortingOrientation ) {
                case 0:
                    baseSortingOrder = 8;
                    break;
                case 1:
                    baseSortingOrder = 4;
                    break;
                case 2:
                    baseSortingOrder = 0;
                    break;
                case 3:
                    baseSortingOrder = 12;
                    break;
            }

            // Camera 0 always reverses, cameras 1 and 3 reverse depending on edge parity, and
            // camera 2 never does.
            switch(cameraOrientation) {
                case 0:
                    reversedSortingOrder = true;
                    break;
                case 1:
                    reversedSortingOrder = LocalOrientation == 0 || LocalOrientation == 2;
                    break;
                case 3:
                    reversedSortingOrder = LocalOrientation == 1 || LocalOrientation == 3;
                    break;
            }

            for( var i = 0; i < NUMBER_OF_ROWS; i++ ) {
                if(reversedSortingOrder) {
                    // Reversed order gives row 0 the highest order in the band; for base 8, rows
                    // 0–3 get 11, 10, 9 and 8.
                    MeshRenderers[i].sortingOrder = baseSortingOrder + NUMBER_OF_ROWS - i - 1;
                }
                else {
                    MeshRenderers[i].sortingOrder = baseSortingOrder + i;
                }
            }
            // Both materials get the new scale, so switching build mode keeps the current flip.
            normalMaterial.mainTextureScale = scale;
            buildMaterial.mainTextureScale = scale;
        }

        private static float GetOffset(int seed) {
            // Takes a digit of π at position seed: round(π·10^seed) % 10 gives 3, 1, 4 and 2 for
            // seeds 0–3, which become the x offsets of the rows.
            return Mathf.RoundToInt(Mathf.PI * Mathf.Pow(10, seed)) % 10  * 1.0f;
        }
    }
}
