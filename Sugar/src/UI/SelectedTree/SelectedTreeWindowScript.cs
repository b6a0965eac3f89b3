using Sugar.WorldObjects.Items.Specialty.Tree;
using UnityEngine;

namespace Sugar.UI.SelectedTree
{
    /// <summary>
    /// Shows how far the tapped tree is from falling. One window serves every tree: tapping another
    /// tree moves it there.
    /// </summary>
    public class SelectedTreeWindowScript : IndicatorCanvasControl
    {
        public const int RequiredTaps = 5;

        public RectTransform ProgressRectTransform;

        public static SelectedTreeWindowScript Create()
        {
            var windowObject = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/SelectedTreeWindow"));
            var window = windowObject.GetComponent<SelectedTreeWindowScript>();
            window.AnchorPoint = Origin.Top;
            window.IsSingleton = true;
            window.Init();
            return window;
        }

        /// <summary>
        /// The bar's anchorMax.x is the share of the taps made so far.
        /// </summary>
        protected override void LateUpdate()
        {
            base.LateUpdate();
            var tree = RenderedObject == null ? null : RenderedObject.Controller as TreeController;
            if (!removed && tree != null)
            {
                Vector2 fill = ProgressRectTransform.anchorMax;
                fill.x = Mathf.Clamp01((float)tree.Taps / RequiredTaps);
                ProgressRectTransform.anchorMax = fill;
            }
        }
    }
}
