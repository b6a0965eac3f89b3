/*
 * A sign-in button for the friends list. Create builds it from a prefab and keeps the action that
 * removes it. A click starts a Facebook login, runs that action at once, and reopens the friends
 * tab when the login reports back.
 */
using System;
using UnityEngine;

namespace Sugar.UI.MyKingdom
{
    public class FacebookLoginButtonScript : MonoBehaviour
    {
        private static string prefabName = "UI/My Kingdom/Prefabs/FacebookLoginButton";

        private System.Action destroyButtonHandler;

        public static FacebookLoginButtonScript Create(Action destroyButtonHandler)
        {
            GameObject button = Instantiate(Resources.Load(prefabName)) as GameObject;
            button.name = "FacebookLoginButton";
            FacebookLoginButtonScript script = button.GetComponent<FacebookLoginButtonScript>();
            script.destroyButtonHandler = destroyButtonHandler;
            return script;
        }

        public void ClickHandler()
        {
            try
            {
                // Login starts before the removal action runs, so if Login throws, removal is
                // skipped and the button stays for another try.
                Application.SystemServices.FacebookService.Login(FacebookLoginCallback);
                DestroyButton();
            }
            catch (Exception e)
            {
                Application.LogError("Exception", "AddButton.LoginToFacebook", e);
            }
        }

        private void DestroyButton()
        {
            destroyButtonHandler();
        }

        private void FacebookLoginCallback(bool success)
        {
            MyKingdomCanvasScript canvas = Application.SystemServices.SceneResources.UIManager.MyKingdomCanvas as MyKingdomCanvasScript;
            // Runs whether or not the login succeeded.
            canvas.FriendsTabClicked();
        }
    }
}
