/*
 * Share window for the camera screenshot. Each button records a share with the analytics service,
 * hands the screenshot path from PathUtility to FacebookService, TwitterService or EmailService,
 * and then closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;
using Sugar.WorldObjects;

namespace Sugar.UI.HudCamera {
    public class ShareSnapshotCanvasScript : BaseCanvas {
        public static ShareSnapshotCanvasScript Create(string layer, int sortingOrder) {
            GameObject hudGo = (GameObject)Instantiate(Resources.Load("UI/HUD - Camera/Prefabs/ShareSnapshotCanvas"));
            ShareSnapshotCanvasScript cs = hudGo.GetComponent<ShareSnapshotCanvasScript>();

            //Initalizes the prefab
            BaseCanvas.Initialize(cs, layer, sortingOrder);

            return cs;
        }

        public void OnFacebookClicked() {
            // The share is recorded before the service call, so it is counted whether or not
            // posting finishes.
            Application.SystemServices.AnalyticsService.RecordShare();
            Application.SystemServices.FacebookService.Share("http://get-castle.example/app", "Design This Castle", PathUtility.GetScreenshtoPath(), string.Empty, string.Empty);
            Window.Close();
        }
        
        public void OnTwitterClicked() {
            Application.SystemServices.AnalyticsService.RecordShare();
            // The composer gets a fixed message, the screenshot path and a link.
            Application.SystemServices.TwitterService.ShowComposer("Check out my castle in Design This Castle on iOS! Create your own at", PathUtility.GetScreenshtoPath(), "http://get-castle.example/app");
            Window.Close();
        }
        
        public void OnEmailClicked() {
            Application.SystemServices.AnalyticsService.RecordShare();
            string subject = "Check out my castle!";
            string message = "Hey!\r\n\r\nCheck out the castle I've been building in the mobile game, Design This Castle!\r\n\r\nWant to make your own? Download for free: http://get-castle.example/app/";
            // Attaches the screenshot with the type png and the file name screenshot.png, with a
            // fixed subject and body.
            Application.SystemServices.EmailService.ShowComposerWithAttachment(PathUtility.GetScreenshtoPath(), "png", "screenshot.png", string.Empty, subject, message, false);
            // Closed right after the composer is shown.
            Window.Close();
        }
    }
}
