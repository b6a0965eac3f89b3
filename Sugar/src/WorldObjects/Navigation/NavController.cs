using System;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.WorldObjects.Navigation
{
    /// <summary>
    /// Moves its object in a straight line to the point it is sent to, turning it to face the way it walks, and
    /// teleports it (after a delay, through a door). Its position is the centre of the object's box on the ground.
    /// </summary>
    public class NavController : MonoBehaviour, INavController
    {
        /// <summary>
        /// Walking speed in metres a second.
        /// </summary>
        public float Speed = 1.2f;

        private bool walking;
        private Vector3 target;
        private float teleportRemaining = -1f;
        private Vector3 teleportTarget;
        private Action teleportDone;

        public event EventHandler WalkComplete;
        public event EventHandler Rotated;

        public GameObject UnityGameObject
        {
            get { return gameObject; }
        }

        public Vector3 Position
        {
            get
            {
                var box = GetComponent<BoxCollider>();
                var position = box != null ? transform.TransformPoint(box.center) : transform.position;
                position.y = 0;
                return position;
            }
            set
            {
                var offset = value - Position;
                offset.y = 0;
                transform.position += offset;
            }
        }

        /// <summary>
        /// The walk starts at once (done is told so) and WalkComplete is raised on the frame the point is reached.
        /// </summary>
        public void WalkToPoint(Vector3 worldPosition, Action<string, bool> done)
        {
            CancelTeleport();
            target = new Vector3(worldPosition.x, 0, worldPosition.z);
            walking = true;
            Face(target);
            if (done != null)
            {
                done(null, true);
            }
        }

        public void Teleport(Vector3 destination)
        {
            walking = false;
            CancelTeleport();
            Position = destination;
        }

        public void Teleport(Vector3 destination, float duration, Action done)
        {
            walking = false;
            teleportTarget = destination;
            teleportDone = done;
            teleportRemaining = Mathf.Max(0f, duration);
        }

        /// <summary>
        /// Picks the quarter turn nearest the direction of the target; Rotated is raised when the facing changes.
        /// </summary>
        public void Face(Vector3 target)
        {
            var direction = target - Position;
            if (Mathf.Abs(direction.x) < 0.001f && Mathf.Abs(direction.z) < 0.001f)
            {
                return;
            }
            int orientation = Mathf.Abs(direction.x) > Mathf.Abs(direction.z)
                ? (direction.x > 0 ? 1 : 3)
                : (direction.z > 0 ? 0 : 2);
            var item = GetComponent<RenderedObject2DScript>();
            bool changed;
            if (item != null && item.Controller != null && item.Controller.Parent != null &&
                item.Controller.Parent.RenderedObject != null && item.Controller.Parent.RenderedObject.LocalGrid != null)
            {
                switch (orientation)
                {
                    case 0: changed = item.FaceSouth(); break;
                    case 1: changed = item.FaceEast(); break;
                    case 2: changed = item.FaceNorth(); break;
                    default: changed = item.FaceWest(); break;
                }
            }
            else
            {
                var center = Position;
                changed = Mathf.RoundToInt(transform.eulerAngles.y / 90) % 4 != orientation;
                transform.eulerAngles = new Vector3(0, 90 * orientation, 0);
                Position = center;
            }
            if (changed && Rotated != null)
            {
                Rotated(this, EventArgs.Empty);
            }
        }

        public void StopPath()
        {
            walking = false;
            CancelTeleport();
        }

        private void CancelTeleport()
        {
            teleportRemaining = -1f;
            teleportDone = null;
        }

        private void Update()
        {
            if (teleportRemaining >= 0f)
            {
                teleportRemaining -= Time.deltaTime;
                if (teleportRemaining <= 0f)
                {
                    var done = teleportDone;
                    Teleport(teleportTarget);
                    if (done != null)
                    {
                        done();
                    }
                }
                return;
            }
            if (!walking)
            {
                return;
            }
            var position = Position;
            var step = Speed * Time.deltaTime;
            if (Vector3.Distance(position, target) <= step)
            {
                Position = target;
                walking = false;
                if (WalkComplete != null)
                {
                    WalkComplete(this, EventArgs.Empty);
                }
            }
            else
            {
                Position = position + (target - position).normalized * step;
            }
        }
    }
}
