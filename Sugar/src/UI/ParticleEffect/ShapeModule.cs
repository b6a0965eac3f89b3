/*
 * Serializable emitter shape settings for a particle effect: the shape, an arc range, shell and
 * random-direction switches, and a mask of edges.
 */
namespace Sugar.UI.ParticleEffect
{
    using UnityEngine;

    public enum EmitterShape
    {
        Box,
        Ellipse,
        Edge,
        Arc
    }

    [System.Serializable]
    public struct ShapeModule
    {
        public enum AllowedEdges {
            Left = 1 << 0,
            Right = 1 << 1,
            Top = 1 << 2,
            Bottom = 1 << 3
        }

        public bool enabled;
        public EmitterShape shape;
        public float beginArc;
        public float endArc;
        /// <summary>
        /// Holds AllowedEdges values OR-ed together as bits; for example, Left with Top gives 1 | 4
        /// = 5.
        /// </summary>
        public int allowedEdges;
        public bool emitFromShell;
        public bool randomDirection;
    }
}
