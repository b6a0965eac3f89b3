/*
 * Unity component for a rendered space, handing wall raising and collapsing to its SpaceController
 * and scroll events to the scene's input manager. It tracks its own visibility flag, snaps its Y
 * rotation to quarter turns, and sizes a BoxCollider from the controller's shape. GetCenter reads
 * a BoxCollider's center on UnityGameObject, so it matches the shape only once UpdateCollider has
 * set that value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Sugar.Common;

namespace Sugar.WorldObjects.Spaces
{
    public class RenderedSpaceScript : RenderedObjectScript, IScrollHandler 
    {
        public SpaceController SpaceController { get; set;}

        public override BaseController Controller
        {
            get { return SpaceController; }
        }

        private bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
        }

        public int LocalOrientation
        {
            get
            {
                // transform local euler angles
                var angle = transform.localEulerAngles.y;
                // Rounds to the nearest quarter turn, e.g. 268° gives 2.98, so 3; 359° gives 3.99,
                // so 4, which the modulo folds back to 0.
                var r = Mathf.RoundToInt(angle / 90);

                return r % 4;
            }
        }

        public void SetLocalOrientation(int orientation)
        {
            // 1. convert orientation to angle (cardinal direction)
            var angle = 90 * orientation;

            // 2. set local euler angles
            transform.localEulerAngles = new Vector3(0, angle, 0);
        }

        public void RaiseWalls()
        {
            SpaceController.RaiseWalls();
        }

        public void CollapseWalls()
        {
            SpaceController.CollapseWalls();
        }

        public void OnScroll(PointerEventData data)
        {
            SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
        }

        public void SetVisible(bool visible)
        {
            // The flag is stored here because IsVisible reads only this field.
            isVisible = visible;
            this.UnityGameObject.SetVisible(visible);
        }

        #region Set Room Collider size
        public void UpdateCollider()
        {
            // Shape dimensions plus one wall depth, e.g. Width 4 and WallDepth 0.2 give w 4.2.
            float h = SpaceController.Shape.Height + Constants.WallDepth;
            float w = SpaceController.Shape.Width + Constants.WallDepth;
            BoxCollider myCollider = GetComponent<BoxCollider>();
            myCollider.size = new Vector3(w, Constants.WallHeight, h) - Constants.Shrink;
            // Subtracting WallDepth back gives half the shape size, e.g. x = 2 for Width 4, so the
            // box sits over the shape from the local origin, raised by half the wall height.
            myCollider.center = new Vector3((w - Constants.WallDepth) / 2f, Constants.WallHeight / 2f, (h - Constants.WallDepth) / 2f);
        }
        #endregion

        /// <summary>
        /// Returns local space center vector
        /// </summary>
        /// <returns>local center</returns>
        public Vector3 GetCenter()
        {
            return UnityGameObject.GetComponent<BoxCollider>().center;
        }

        /// <summary>
        /// Returns world space center vector
        /// </summary>
        /// <returns>world center</returns>
        public Vector3 GetWorldCenter()
        {
            // TransformPoint applies the object's position, rotation and scale to the local
            // center.
            return UnityGameObject.transform.TransformPoint(GetCenter());
        }
    }
}
