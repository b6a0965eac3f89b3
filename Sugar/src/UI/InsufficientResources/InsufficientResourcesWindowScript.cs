/*
 * Window for the insufficient-resources prompt. It plays the "needmore" sound when it opens. Its
 * close button closes it, restores the wall state and backs the game out of build or design mode;
 * the canvas also uses SetCloseState for the wood path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.InsufficientResources
{
    public class InsufficientResourcesWindowScript : WindowScript
    {
        public InsufficientResourcesCanvasScript Canvas;

        public void CloseButtonHandler()
        {
            Close();
            // The wall state is restored before SetCloseState changes the sub-state.
            Application.SystemServices.GlobalData.RestoreWallState();
            SetCloseState();
        }

        /// <summary>
        /// Get out of Design/Buildmode if necessary.
        /// </summary>
        public void SetCloseState()
        {
            // "Build" discards pending build changes before clearing the sub-state, "Design" only
            // clears it, and any other state is left alone.
            switch (Application.SystemServices.GlobalData.GameState.Current)
            {
                case "Build":
                    Application.SystemServices.SystemManager.BuildModeManager.DiscardChanges();
                    Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
                    break;
                case "Design":
                    Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
                    break;
            }
        }

        public override void Open(bool allowAnimation = true)
        {
            Application.SystemServices.AudioManager.PlaySound("needmore");

            base.Open(allowAnimation);
        }
    }
}
