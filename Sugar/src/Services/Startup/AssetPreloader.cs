/*
 * Shows one contextual message and a fixed list of UI canvases for a single frame each, then hides
 * them again, as a preload pass during startup. Preload is the entry point and must run as a
 * coroutine. It marks the global game state as Loading with sub-state Preloading, then runs the
 * message pass and the canvas pass one after the other, waiting for each. Afterwards it resets the
 * sub-state and asks Common.Utility to unload unused assets.
 */
namespace Sugar.Services.Startup
{
    #region ContextualMessages

    using ContextualMessages;

    #endregion
    #region Types
    #region System

    using System.Collections;
    using System.Collections.Generic;

    #endregion
    #region UI

    using UI;

    #endregion
    #region UnityEngine

    using UnityEngine;
    using Application = Sugar.Application;

    #endregion

    #endregion

    public class AssetPreloader
    {
        #region Public Methods, Functions

        /// <summary>
        /// Preloads all UI assets into memory and adds them to 
        /// DDOL.
        /// </summary>
        /// <returns></returns>
        public IEnumerator Preload () {
            ISystemServices sytemServices = Application.SystemServices;
            IGlobalData globalData = sytemServices.GlobalData;
            // Only the sub-state is reset when preloading ends; the game state stays Loading until
            // StartupPhaseThree sets it to Normal after this coroutine finishes.
            globalData.GameState.Set("Loading");
            globalData.GameSubState.Set("Preloading");


            UIManager manager = Application.SystemServices.SceneResources.UIManager;
            // Each pass is yielded, so the canvas pass starts only after the message has been
            // shown and closed again.
            yield return sytemServices.RunAsCoroutine(PreloadContextualMessages);
            yield return sytemServices.RunAsCoroutine(PreloadCanvases);
            globalData.GameSubState.Set("NotSet");
            
            // Runs last, after every preloaded window has been closed again.
            Common.Utility.UnloadUnusedAssets();
        }
        #endregion
        #region IEnumerators

        private IEnumerator PreloadCanvases () {
            UIManager manager = Application.SystemServices.SceneResources.UIManager;
            List<ICanvas> canvases = new List<ICanvas>();
            canvases.Add(manager.LevelUpCanvas);
            canvases.Add(manager.PlotUnlockCanvas);
            canvases.Add(manager.PushNotificationCanvas);
            canvases.Add(manager.QuestCompleteCanvas);
            canvases.Add(manager.QueuedDialogCanvas);
            canvases.Add(manager.QueuedDialogCanvas);
            canvases.Add(manager.TaskCompleteCanvas);
            canvases.Add(manager.TaskCompleteCanvas);
            canvases.Add(manager.HudDesignCanvas);
            canvases.Add(manager.HudBuildCanvas);
            canvases.Add(manager.MyKingdomCanvas);
            canvases.Add(manager.SettingsCanvas);
            canvases.Add(manager.RoomsCanvas);
            canvases.Add(manager.RoomConstructionCanvas);
            canvases.Add(manager.StoreCanvas);
            canvases.Add(manager.TaskCanvas);
            canvases.Add(manager.InsufficientGoldCanvas);
            canvases.Add(manager.InsufficientResourcesCanvas);
            canvases.Add(manager.TextureSellStorageCanvas);
            canvases.Add(manager.HudDesignCancelCanvas);

            // All windows are opened in the same frame and stay open across the single yield
            // below, so the pass lasts about one frame however many canvases are listed.
            for(var i = 0; i < canvases.Count; i++) {
                ICanvas canvas = canvases[i];
                canvas.GetWindow().Open(false);
            }

            yield return null;
            // Closes the same list in the same order; Close gets the same false argument that Open
            // received.
            for (var i = 0; i < canvases.Count; i++) {
                ICanvas canvas = canvases[i];
                canvas.GetWindow().Close(false);
            }

        }

        private IEnumerator PreloadContextualMessages () {
            ContextualMessageManager manager = Application.SystemServices.SystemManager.ContextualMessageManager;

            // Only the DesignEditWallItem entry is shown; the indexer needs that key to be present
            // in Messages.
            manager.ShowMessage(ContextualMessageManager.Messages["DesignEditWallItem"]);
            yield return null;
            manager.CloseMessage();
        }
        #endregion
        #region Private Methods, Functions

        /// <summary>
        /// The window is looked up before the delay, so the delayed callback closes that instance
        /// with true; this method never opens the window.
        /// </summary>
        private void PreloadCanvas(ICanvas canvas) {
            var window = canvas.GetWindow(); 
            Common.Utility.FrameDelay(() => { 
                window.Close(true);   
            } );

        }
        #endregion
    }
}
