using UnityEngine;

namespace Sugar.WorldObjects
{
    /// <summary>
    /// Base of the world's rendered objects: the Unity object behind a controller, its position in its
    /// parent's space and in the world, its renderer and colliders, and the grid its children move on.
    /// </summary>
    public abstract class RenderedObjectScript : MonoBehaviour, IRenderedObject
    {
        protected static ISystemServices SystemServices { get { return Application.SystemServices; } }

        public GameObject UnityGameObject { get { return gameObject; } }

        public Vector3 WorldPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 LocalPosition
        {
            get { return transform.localPosition; }
            set { transform.localPosition = value; }
        }

        public Renderer Renderer { get { return GetComponent<Renderer>(); } }
        public Collider Collider { get { return GetComponent<Collider>(); } }
        public BoxCollider BoxCollider { get { return GetComponent<BoxCollider>(); } }

        public LocalGridScript LocalGrid { get; set; }

        public abstract BaseController Controller { get; }

        public virtual void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
