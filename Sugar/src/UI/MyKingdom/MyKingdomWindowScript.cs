/*
 * Handles the My Kingdom window buttons. Closing returns the game sub-state to NotSet. Visiting a
 * random castle first checks general task completion and then posts a visit message. The social
 * buttons record an analytics press before opening the matching page, and the settings and invite
 * buttons open other canvases through the UI manager.
 */
using static Sugar.Enums;
using Sugar.Services.Visit;
using UnityEngine;
using Sugar.Common;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;

namespace Sugar.UI.MyKingdom
{
    public class MyKingdomWindowScript : WindowScript
    {
        public enum FriendsTab
        {
            Friends,
            Favorites,
            Followers
        }

        public void CloseButtonHandler()
        {
            Close();
            // The sub-state is reset through NextState on GameSubStates, after the window has
            // closed.
            NextState(typeof(GameSubStates), "NotSet");
        }

        public void InviteFriendsButtonHandler()
        {
            Application.SystemServices.SceneResources.UIManager.InviteFriendsCanvas.GetWindow().Open();
        }

        public void VisitRandomButtonHandler()
        {
            Close();
            // The random-visit objective is checked before the VisitRandom message is posted.
            CompleteVisitRandomTask();
            Messages.Post(MessageType.Visit, VisitMessage.VisitRandom);
        }

        private void CompleteVisitRandomTask()
        {
            var tasksManager = Application.SystemServices.SystemManager.TasksManager;

            // Evaluation args with only VisitRandomCastle set, passed to
            // CheckForGeneralTaskCompletion.
            var tag = new GeneralObjectiveEvalArgs();
            tag.VisitRandomCastle = true;
            tasksManager.CheckForGeneralTaskCompletion(tag);
        }

        public void FacebookButtonHandler()
        {
            Application.SystemServices.AnalyticsService.RecordSocialButtonPress("Facebook");
            
            // On Android the page opens through the Android service with a page link and an id;
            // other platforms open a web link.
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                Application.SystemServices.AndroidService.OpenFacebookPage("https://www.facebook.com/ExampleGamePage", "000000000000000");
            }
            else
            {
                UnityEngine.Application.OpenURL("http://www.game-site.example/vfb/");
            }
        }

        public void TwitterButtonHandler()
        {
            Application.SystemServices.AnalyticsService.RecordSocialButtonPress("Twitter");
            
            UnityEngine.Application.OpenURL("http://www.game-site.example/vtt/");
        }

        public void InstagramButtonHandler()
        {
            Application.SystemServices.AnalyticsService.RecordSocialButtonPress("Instagram");
            
            UnityEngine.Application.OpenURL("http://www.game-site.example/vig/");
        }

        public void SettingsButtonHandler()
        {
            Settings.SettingsCanvasScript script = Application.SystemServices.SceneResources.UIManager.SettingsCanvas as Settings.SettingsCanvasScript;
            // SetToggles runs before the window opens, so the toggles are already set when it
            // appears.
            script.SetToggles();
            script.GetWindow().Open();
        }
    }
}
