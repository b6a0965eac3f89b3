using Sugar.Common;
using UnityEngine;

namespace Sugar.WorldObjects
{
    /// <summary>
    /// The grid children move on: one face of the object (MovementFace) holds a plane that starts at
    /// OriginToMovementPlaneOffset and spans MovementBounds tiles (11 to a metre). Positions snap to whole tiles.
    /// </summary>
    public class LocalGridScript : MonoBehaviour
    {
        private GameObject renderedGrid;

        public IRenderedObject RenderedObject { get; set; }
        public CubemapFace MovementFace { get; set; } = CubemapFace.PositiveY;
        public Vector3 OriginToMovementPlaneOffset { get; set; }
        public Vector3 MovementBounds { get; set; }

        public Vector3 LocalMovementNormal
        {
            get
            {
                switch (MovementFace)
                {
                    case CubemapFace.PositiveX: return Vector3.right;
                    case CubemapFace.NegativeX: return Vector3.left;
                    case CubemapFace.NegativeY: return Vector3.down;
                    case CubemapFace.PositiveZ: return Vector3.forward;
                    case CubemapFace.NegativeZ: return Vector3.back;
                    default: return Vector3.up;
                }
            }
        }

        public Vector3 WorldMovementNormal
        {
            get { return transform.TransformDirection(LocalMovementNormal); }
        }

        public Vector3 ToLocalPosition(Vector3 worldPosition)
        {
            return transform.InverseTransformPoint(worldPosition);
        }

        public Vector3 ToWorldPosition(Vector3 localPosition)
        {
            return transform.TransformPoint(localPosition);
        }

        /// <summary>
        /// Rounds a local position to multiples of step tiles, counted from the grid origin.
        /// </summary>
        public Vector3 SnapToGrid(Vector3 localPosition, int step = 1)
        {
            float cell = step / Constants.TilesPerMeter;
            Vector3 p = localPosition - OriginToMovementPlaneOffset;
            p = new Vector3(Mathf.Round(p.x / cell) * cell, Mathf.Round(p.y / cell) * cell, Mathf.Round(p.z / cell) * cell);
            return p + OriginToMovementPlaneOffset;
        }

        public Vector3 PlaceLocalPointOnMovementPlane(Vector3 localPosition)
        {
            Vector3 n = LocalMovementNormal;
            return localPosition - n * Vector3.Dot(localPosition - OriginToMovementPlaneOffset, n);
        }

        /// <summary>
        /// Returns the local position of the world point dropped onto the movement plane.
        /// </summary>
        public Vector3 PlaceWorldPointOnMovementPlane(Vector3 worldPosition)
        {
            return PlaceLocalPointOnMovementPlane(ToLocalPosition(worldPosition));
        }

        /// <summary>
        /// How world bounds lie against the movement area, both seen along the movement normal.
        /// </summary>
        public Rectangle.BoundsCheck CheckAgainstBounds(Bounds bounds)
        {
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? bounds.min.x : bounds.max.x, (i & 2) == 0 ? bounds.min.y : bounds.max.y, (i & 4) == 0 ? bounds.min.z : bounds.max.z);
                var local = ToLocalPosition(corner);
                min = Vector3.Min(min, local);
                max = Vector3.Max(max, local);
            }
            Vector3 o = OriginToMovementPlaneOffset, size = MovementBounds / Constants.TilesPerMeter;
            bool floor = MovementFace == CubemapFace.PositiveY || MovementFace == CubemapFace.NegativeY;
            var area = floor ? new Rectangle(o.x, o.z, size.x, size.z) : new Rectangle(o.x, o.y, size.x, size.y);
            var box = floor ? new Rectangle(min.x, min.z, max.x - min.x, max.z - min.z) : new Rectangle(min.x, min.y, max.x - min.x, max.y - min.y);
            return area.Contains(box);
        }

        /// <summary>
        /// Shows the grid lines over the movement area (the stacking grid of an item).
        /// </summary>
        public void AddRenderedGrid()
        {
            if (renderedGrid != null)
            {
                return;
            }
            renderedGrid = new GameObject("Grid");
            renderedGrid.transform.parent = transform;
            renderedGrid.transform.localPosition = OriginToMovementPlaneOffset;
            renderedGrid.transform.localRotation = Quaternion.identity;
            Vector3 size = MovementBounds / Constants.TilesPerMeter;
            bool floor = MovementFace == CubemapFace.PositiveY || MovementFace == CubemapFace.NegativeY;
            Vector3 a = new Vector3(size.x, 0, 0), b = floor ? new Vector3(0, 0, size.z) : new Vector3(0, size.y, 0);
            float cols = Mathf.Abs(MovementBounds.x), rows = Mathf.Abs(floor ? MovementBounds.z : MovementBounds.y);
            var mesh = new Mesh
            {
                vertices = new[] { Vector3.zero, b, a + b, a },
                uv = new[] { Vector2.zero, new Vector2(0, rows), new Vector2(cols, rows), new Vector2(cols, 0) },
                triangles = new[] { 0, 1, 2, 0, 2, 3 }
            };
            renderedGrid.AddComponent<MeshFilter>().mesh = mesh;
            var meshRenderer = renderedGrid.AddComponent<MeshRenderer>();
            meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
            meshRenderer.material.mainTexture = Resources.Load<Texture2D>("StackingGrid");
            meshRenderer.material.renderQueue = RenderOrders.SelectionMeshes;
        }

        public void RemoveRenderedGrid()
        {
            if (renderedGrid != null)
            {
                Destroy(renderedGrid);
                renderedGrid = null;
            }
        }

        public void SetSortOrder(int sortOrder)
        {
            if (renderedGrid != null)
            {
                renderedGrid.GetComponent<MeshRenderer>().sortingOrder = sortOrder;
            }
        }
    }
}
