using UnityEngine;
using System;

namespace Sugar.WorldObjects.Navigation
{
    /// <summary>
    /// Moves a single navigating object and raises events when a walk finishes or it rotates.
    /// </summary>
    public interface INavController
    {
        event EventHandler WalkComplete;
        event EventHandler Rotated;
        GameObject UnityGameObject { get; }

        /// <summary>
        /// Walk to an arbitrary point on the graph.
        /// </summary>
        /// <param name="worldPosition">The position in world coordinates</param>
        /// <param name="done">The callback passes back an error string and an error bool</param>
        void WalkToPoint(Vector3 worldPosition, Action<string, bool> done);
        void Teleport(Vector3 destination);
        /// <summary>
        /// This overload takes a duration and calls done when the teleport completes.
        /// </summary>
        void Teleport(Vector3 destination, float duration, Action done);
        /// <summary>
        /// Turns the object toward target without walking to it.
        /// </summary>
        void Face(Vector3 target);
        void StopPath();
    }
}
