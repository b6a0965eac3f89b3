/*
 * Final startup phase. It starts the player's play session and waits for it to complete, then
 * creates the indicator canvas and runs the asset preloader. After that it sets the game state to
 * Normal and starts the post-load services: cloud commands, pending purchase transactions, a
 * forced garbage collection, analytics, reward checks and daily rewards. It ends by posting
 * PhaseThreeComplete. The loading bar gets 5 once preloading finishes.
 */
namespace Sugar.Services.Startup
{
    using Common;
    using IAPStore;
    using System;
    using System.Collections;
    using UI;
    public class StartupPhaseThree : StartupPhase
    {
        protected override IEnumerator ExecuteRoutine()
        {
            // The lock is built before BeginPlaySession, as the other phases do, so it exists
            // before the completion message can be posted.
            MessageLock playSessionLock = new MessageLock(MessageType.Player,
                Services.Player.PlayerMessage.PlaySessionStartComplete);

            string userDataPath = PathUtility.GetCurrentPlayerDatabasePath();
            Application.SystemServices.PlayerService.BeginPlaySession(userDataPath);
            yield return playSessionLock.Lock();

            UIManager manager = Application.SystemServices.SceneResources.UIManager;
            manager.CreateIndicatorCanvas();

            AssetPreloader preloader = new AssetPreloader();

            yield return Application.SystemServices.RunAsCoroutine(preloader.Preload);
            IncrementLoadingScreen(5f);

            // Overrides the Loading state that AssetPreloader.Preload set.
            Application.SystemServices.GlobalData.GameState.Set("Normal");

            Application.SystemServices.CloudMineService.RunCloudCommands();

            IAPHelper.CompletePendingTransactions();

            // Forces a full collection and then blocks until pending finalizers have run.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Application.SystemServices.AnalyticsService.RecordGameStarted();
            Application.SystemServices.AnalyticsService.RecordClientDevice();

            Application.SystemServices.NativeXService.RedeemRewards();
            Application.SystemServices.NativeXService.EnablePeriodicRewardCheck(true);

            Application.SystemServices.SystemManager.DailyRewardsManager.CheckForRewards();

            Messages.Post(MessageType.Startup, StartupMessage.PhaseThreeComplete);
        }
    }
}
