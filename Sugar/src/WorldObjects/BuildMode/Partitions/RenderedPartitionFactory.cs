/*
 * Builds a GameObject named after the partition's wall direction on the "Ignore Raycast" layer,
 * adds a RenderedPartitionScript, links that script to the controller and then initializes it.
 */
using UnityEngine;

namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public class RenderedPartitionFactory
    {
        public RenderedPartitionScript Create(PartitionController controller)
        {
            var name = string.Format("Partition ({0})", controller.WallController.Direction);
            var partitionGameObject = new UnityEngine.GameObject(name);
            partitionGameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            var script = partitionGameObject.AddComponent<RenderedPartitionScript>();
            // Assigned before Initialize runs.
            script.PartitionController = controller;
            script.Initialize();
            return script;
        }
    }
}
