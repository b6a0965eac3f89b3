/*
 * Shows an endlessly bobbing accept button over an item; tapping it closes the item's parented
 * windows. Create instantiates the prefab, starts the bob tween and subscribes to both game state
 * and sub-state changes. Each change reruns UpdateState, which opens the panel in the Normal
 * state, or in Design with sub-state NotSet or D_Place, and closes it otherwise. Removed must run
 * when the panel goes away, since it unsubscribes both handlers and kills the tween.
 */
using DG.Tweening;
using static Sugar.Enums;
using Sugar.WorldObjects;

using UnityEngine;

namespace Sugar.UI
{
    public class AcceptPanelScript : IndicatorCanvasControl
    {
        public RectTransform ContainerRectTransform;

        private Tween tween;


	    public static AcceptPanelScript Create()
	    {
		    GameObject uiCanvasGO = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/AcceptPanel"));

		    AcceptPanelScript ret = uiCanvasGO.GetComponent<AcceptPanelScript>();
	        ret.AnchorPoint = Origin.Center;
	        ret.IsSingleton = false;
            // Starts the bob before the first frame; Removed is the only place that stops it.
            ret.StartAnimation();
            Application.SystemServices.GlobalData.GameStateChangeCommand.AddHandler(ret.OnGameStateChangedHandler);
            Application.SystemServices.GlobalData.GameSubStateChangeCommand.AddHandler(ret.OnGameStateChangedHandler);
		    return ret;
	    }


        public void OnClik()
        {
            Application.SystemServices.AudioManager.PlaySound("accept");
            // Requests the Normal item state through the base class, then removes the windows
            // parented to the rendered object and clears the selection.
            this.NextState(typeof(ItemStates), "Normal");
			Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(this.RenderedObject);
			Application.SystemServices.GlobalData.SetSelectedItem(null);
        }

        private void Start()
        {
            this.UpdateState();
        }

        private void UpdateState()
        {
            string state = Application.SystemServices.GlobalData.GameState.Current;
            string substate = Application.SystemServices.GlobalData.GameSubState.Current;
            // Example: Design with sub-state D_Place opens the panel, while Design with any other
            // sub-state closes it.
            if (state == "Normal" 
                || (state == "Design" && (substate == "NotSet" || substate == "D_Place")))
            {
                this.Open(true);
            }
            else
            {
                this.Close();
            }
        }

        public override void OnGameStateChangedHandler(object sender)
        {
            this.UpdateState();
        }

        public override void Removed()
        {
            base.Removed();
            Application.SystemServices.GlobalData.GameStateChangeCommand.RemoveHandler(this.OnGameStateChangedHandler);
            Application.SystemServices.GlobalData.GameSubStateChangeCommand.RemoveHandler(this.OnGameStateChangedHandler);
            // tween is set only by StartAnimation, so it stays null on an instance not built
            // through Create.
            if (this.tween != null)
            {
                this.tween.Kill();
            }
        }

        private void StartAnimation()
        {
            // The target is 10 units above the starting anchored position. Yoyo with -1 loops
            // moves between the two points forever, taking 0.4 s each way.
            Vector2 endPos = this.ContainerRectTransform.anchoredPosition + new Vector2(0, 10.0f);

            this.tween = this.ContainerRectTransform.DOAnchorPos(endPos, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
