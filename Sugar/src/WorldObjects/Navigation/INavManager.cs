/*
 * Defines the navigation service, which attaches nav controllers to GameObjects, exposes the
 * navigation graph object, queues graph updates and finds paths for nav controllers.
 */
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.RenderOrderManager;
using Sugar.WorldObjects.Spaces;
using System;
using UnityEngine;

namespace Sugar.WorldObjects.Navigation
{
    public interface INavManager
    {
        INavController AddNavController(UnityEngine.GameObject host);
        GameObject NavGraphObject { get; }
        /// <summary>
        /// Graph updates can be queued for the whole graph, for one GameObject, for a Bounds region
        /// or for a space.
        /// </summary>
        void QueueUpdate();
        void QueueUpdate(GameObject gameObject);
        void QueueUpdate(Bounds bounds);
        void QueueUpdate(SpaceController space);
        /// <summary>
        /// Both FindPath overloads report their result through the done callback with
        /// FindPathCompleteArgs. The target is either a space controller or a world point.
        /// </summary>
        void FindPath(SpaceController spaceController, INavController navController, Action<FindPathCompleteArgs> done);
        void FindPath(Vector3 destinationPoint, INavController navController, Action<FindPathCompleteArgs> done);
        void StopPath(NpcController npc);
    }
}
