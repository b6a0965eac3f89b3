/*
 * A box-collider object placed under a controller's rendered object, on the layer whose name
 * matches the object's name. Create builds the GameObject, gives it a box collider centered on the
 * object, parents it, and only then sets its world position. The controller is held through a
 * WeakReference, so this object does not keep it alive, and Controller returns null once the
 * controller has been collected.
 */
using System;
using UnityEngine;

namespace Sugar.WorldObjects.Worlds
{
    public class ColliderObject : RenderedObjectScript, IDisposable
    {
        private WeakReference parentController;
        public override BaseController Controller
        {
            get
            {
                return !parentController.IsAlive ? null : parentController.Target as BaseController;
            }
        }
        private bool disposed;

        public static ColliderObject Create(string name, Vector3 size, Vector3 position, BaseController parentController)
        {
            var colliderObject = new GameObject(name).AddComponent<ColliderObject>();

            colliderObject.UnityGameObject.layer = LayerMask.NameToLayer(name);
            colliderObject.gameObject.AddComponent<BoxCollider>();
            colliderObject.BoxCollider.center = Vector3.zero;
            colliderObject.BoxCollider.size = size;
            colliderObject.parentController = new WeakReference(parentController);
            colliderObject.UnityGameObject.transform.parent = parentController.RenderedObject.UnityGameObject.transform;

            colliderObject.WorldPosition = position;
            return colliderObject;
        }

        /// <summary>
        /// Dispose destroys the Unity object, which Unity defers to the end of the frame.
        /// SuppressFinalize then tells the garbage collector not to finalize this instance.
        /// </summary>
        public void Close()
        {
            Dispose();
            GC.SuppressFinalize(this);
        }

        public void Dispose()
        {
            parentController = null;
            Destroy(UnityGameObject);
            disposed = true;
        }
    }
}
