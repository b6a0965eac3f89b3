/*
 * Keeps a HUD window's UI element state across Close and Open when its Canvas is a
 * HudMainCanvasScript. In the Normal state with the Tasks substate, Close does not close the
 * window. It saves the element state and shows only the design and build buttons. Later opens
 * restore that saved state.
 */
using UnityEngine;
using Sugar.UI;

namespace Sugar
{
    public class HudWindow : WindowScript
    {
        /// <summary>
        /// Stays true until the first Open, which saves the current state instead of restoring one.
        /// </summary>
        private bool firstTime = true;
        public BaseCanvas Canvas;

        public override void Close(bool allowAnimation)
        {
            HudMainCanvasScript withTasksCanvas = Canvas as HudMainCanvasScript;
            if (withTasksCanvas != null)
            {
                var globalData = Application.SystemServices.GlobalData;
                // A null GlobalData or any other state falls through to a normal close.
                if (globalData != null && globalData.GameState.Current == "Normal" && globalData.GameSubState.Current == "Tasks")
                {
                    withTasksCanvas.SaveUIElementsState();
                    withTasksCanvas.ShowUIElements(UIElementsStateEnum.DesignButton | UIElementsStateEnum.BuildButton);
                }
                else
                {
                    base.Close(allowAnimation);
                }
            }
            else
            {
                base.Close(allowAnimation);
            }
        }
        
        public override void Open(bool allowAnimation = true)
        {
            HudMainCanvasScript withTasksCanvas = Canvas as HudMainCanvasScript;
            if (withTasksCanvas != null)
            {
                if (firstTime)
                {
                    withTasksCanvas.SaveUIElementsState();
                }
                else
                {
                    // Clears the shown elements before the saved state is restored.
                    withTasksCanvas.ShowUIElements(UIElementsStateEnum.None);
                    withTasksCanvas.RestoreUIElementsState();
                }
            }
            firstTime = false;
            base.Open(allowAnimation);
        }

        public override void NextState(System.Type stateType, string state)
        {
            base.NextState(stateType, state);
        }
    }
}
