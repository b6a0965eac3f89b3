using System.Collections.Generic;
using Sugar.WorldObjects;
using UnityEngine;

namespace Sugar.Common
{
    /// <summary>
    /// Searches outward from a box's spot, in steps of whole tiles on a plane, for the nearest spot where the
    /// box overlaps none of the given colliders (and, on a grid, stays inside the grid's area).
    /// </summary>
    public static class Placement
    {
        public enum VectorElement
        {
            X,
            Y,
            Z
        }

        public class Result
        {
            public bool Success { get; set; }
            public Vector3 WorldLocation { get; set; }
            public int LocalOrientation { get; set; }
            public BaseController Parent { get; set; }
        }

        /// <summary>
        /// Searches the grid's movement plane for the probe object's box collider.
        /// </summary>
        public static Result FindVacant(GameObject probe, List<BoxCollider> colliders, LocalGridScript grid, int maxRetries, int retryIncrement)
        {
            var probeCollider = probe.GetComponent<BoxCollider>();
            return Search(probeCollider.bounds, Without(colliders, probeCollider), grid, PlaneAxes(grid), maxRetries, retryIncrement);
        }

        /// <summary>
        /// Searches the ground plane for the probe object's box collider.
        /// </summary>
        public static Result FindVacant(GameObject probe, List<BoxCollider> colliders, int maxRetries, int retryIncrement)
        {
            var probeCollider = probe.GetComponent<BoxCollider>();
            return Search(probeCollider.bounds, Without(colliders, probeCollider), null, new[] { Vector3.right, Vector3.forward }, maxRetries, retryIncrement);
        }

        public static Result FindVacant(Bounds bounds, List<BoxCollider> colliders, LocalGridScript grid, int maxRetries, int retryIncrement)
        {
            return Search(bounds, colliders, grid, PlaneAxes(grid), maxRetries, retryIncrement);
        }

        /// <summary>
        /// Searches the ground plane for a box of the given size centred on start.
        /// </summary>
        public static Result FindVacant(Vector3 start, Bounds bounds, List<BoxCollider> colliders, int maxRetries, int retryIncrement)
        {
            return Search(new Bounds(start, bounds.size), colliders, null, new[] { Vector3.right, Vector3.forward }, maxRetries, retryIncrement);
        }

        /// <summary>
        /// Searches along one local axis of the grid only (a door slides along its wall).
        /// </summary>
        public static Result FindLinearVacant(GameObject probe, List<BoxCollider> colliders, LocalGridScript grid, VectorElement element, int maxRetries, int retryIncrement)
        {
            var probeCollider = probe.GetComponent<BoxCollider>();
            var local = element == VectorElement.X ? Vector3.right : element == VectorElement.Y ? Vector3.up : Vector3.forward;
            return Search(probeCollider.bounds, Without(colliders, probeCollider), grid, new[] { grid.transform.TransformDirection(local) }, maxRetries, retryIncrement);
        }

        private static List<BoxCollider> Without(List<BoxCollider> colliders, BoxCollider own)
        {
            var list = new List<BoxCollider>(colliders);
            list.Remove(own);
            return list;
        }

        private static Vector3[] PlaneAxes(LocalGridScript grid)
        {
            var n = grid.LocalMovementNormal;
            var second = Mathf.Abs(n.y) > 0.5f ? Vector3.forward : Vector3.up;
            return new[] { grid.transform.TransformDirection(Vector3.right), grid.transform.TransformDirection(second) };
        }

        /// <summary>
        /// Pass k tries the spots k steps away (a square ring on a plane, two spots on a line), nearest first.
        /// </summary>
        private static Result Search(Bounds start, List<BoxCollider> colliders, LocalGridScript grid, Vector3[] axes, int maxRetries, int retryIncrement)
        {
            float step = retryIncrement / Constants.TilesPerMeter;
            for (int k = 0; k <= maxRetries; k++)
            {
                int jRange = axes.Length > 1 ? k : 0;
                var ring = new List<Vector2>();
                for (int i = -k; i <= k; i++)
                {
                    for (int j = -jRange; j <= jRange; j++)
                    {
                        if (Mathf.Max(Mathf.Abs(i), Mathf.Abs(j)) == k)
                        {
                            ring.Add(new Vector2(i, j));
                        }
                    }
                }
                ring.Sort((a, b) => a.sqrMagnitude.CompareTo(b.sqrMagnitude));
                foreach (var cell in ring)
                {
                    var offset = axes[0] * (cell.x * step) + (axes.Length > 1 ? axes[1] * (cell.y * step) : Vector3.zero);
                    var candidate = new Bounds(start.center + offset, start.size);
                    if (IsVacant(candidate, colliders, grid))
                    {
                        return new Result { Success = true, WorldLocation = candidate.center };
                    }
                }
            }
            return new Result { Success = false, WorldLocation = start.center };
        }

        private static bool IsVacant(Bounds candidate, List<BoxCollider> colliders, LocalGridScript grid)
        {
            if (grid != null && grid.CheckAgainstBounds(candidate) != Rectangle.BoundsCheck.Inside)
            {
                return false;
            }
            foreach (var other in colliders)
            {
                if (other != null && other.gameObject.activeInHierarchy && other.bounds.Intersects(candidate))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
