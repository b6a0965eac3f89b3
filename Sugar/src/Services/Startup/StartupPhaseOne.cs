/*
 * First startup phase. It resets the raycaster layers, shows the loading screen, requests audio
 * configuration and then blocks until the terms of service are accepted. If ShutDown was called by
 * then, it ends without posting completion. Otherwise it cleans old data, records the installed
 * version and posts PhaseOneComplete. The loading bar gets 10 before the terms of service and 10
 * after them.
 */
namespace Sugar.Services.Startup
{
    using Common;
    using Audio;
    using System.Collections;
    using System.IO;
    using UI;
    using UI.LoadingScreen;
    using WorldObjects;

    public class StartupPhaseOne : StartupPhase
    {
       
        protected override IEnumerator ExecuteRoutine()
        {
            LayeredGraphicRaycaster.ResetToDefaultLayers();
            ShowLoadingScreen();

            // Waits one frame so the loading screen can appear before the audio and
            // terms-of-service steps run.
            yield return null;

            ConfigureAudio();
            IncrementLoadingScreen(10f);

            InitializeTermsOfServiceCanvas();

            // The terms-of-service canvas must be initialized before this wait begins.
            yield return Application.SystemServices.RunAsCoroutine(WaitForTermsOfService);

            // Shutdown conditions after TOS is accepted.
            if (shutdown)
            {
                yield break;
            }

            IncrementLoadingScreen(10f);
            CleanupPackages();
            SaveInstalledVersion();

            Messages.Post(MessageType.Startup, StartupMessage.PhaseOneComplete);
        }

        private void ConfigureAudio() {
            Messages.Post(MessageType.Audio, AudioMessage.ConfigureAudio);
        }

        private void InitializeTermsOfServiceCanvas()
        {
            Application.SystemServices.InitializeTermsOfServiceCanvas();
        }

        private IEnumerator WaitForTermsOfService()
        {
            TosLock tosLock = new TosLock();
            // Returns the TosLock enumerator directly, so the lock is created when the coroutine
            // is started.
            return tosLock.WaitForAcceptance();
        }

        private void CleanupPackages()
        {
            OldDataCleaner oldDataCleaner = new OldDataCleaner();
            oldDataCleaner.Clean();
        }

        private void SaveInstalledVersion()
        {
            string path = PathUtility.GetInstalledVersionPath();
            // File.WriteAllText overwrites any earlier file. ToString(4) writes all four version
            // fields, and System.Version throws ArgumentException if build or revision is
            // undefined.
            System.IO.File.WriteAllText(path, Application.SystemServices.Version.ToString(4));
        }
    }
}
