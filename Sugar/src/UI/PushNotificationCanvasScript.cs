/*
 * Prompts the player to enable push notifications. Create instantiates the prefab and adds two
 * hooks to its window. Opening the window marks the stored prompt status Shown if it was NotShown.
 * Closing it hands the canvas back to UIManager through ReturnCanvas. OnClick records Accepted,
 * updates the settings canvas, closes the window, and registers with the push notification
 * service.
 */
using Sugar.Services;
using Sugar.Services.Engine;
using Sugar.Services.PushNotification;
using Sugar.UI.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
	public class PushNotificationCanvasScript : BaseCanvas
	{
		public Text Message;
		public Text ButtonText;
		
		public static PushNotificationCanvasScript Create( string layer, int sortingOrder )
		{
			GameObject gameObject = Instantiate( Resources.Load( "UI/MessageBox/Prefabs/PushNotificationCanvas" ) ) as GameObject;

			var canvasComponent = gameObject.GetComponent<PushNotificationCanvasScript>();

			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			canvasComponent.Window.BeginOpenAction = () =>
			{
				PushNotificationPromptStatus status = (PushNotificationPromptStatus)Application.SystemServices.Config.PushNotificationPrompt;
				
				// Only NotShown changes, so Shown or Accepted is never overwritten by opening the
				// prompt again.
				if ( status == PushNotificationPromptStatus.NotShown )
				{
					Application.SystemServices.Config.SetPushNotificationPrompt((int)PushNotificationPromptStatus.Shown);
				}
			};

            // Subscribed with +=; each Create adds the handler to the new instance's own window,
            // and the closure captures that instance.
            canvasComponent.GetWindow().OnWindowClosed += () =>
            {
                Application.SystemServices.SceneResources.UIManager.ReturnCanvas<PushNotificationCanvasScript>( canvasComponent );
            };

			return canvasComponent;
		}

		public void OnClick()
		{
			// Status is saved as Accepted before the settings canvas is updated and before
			// registration starts.
			Application.SystemServices.Config.SetPushNotificationPrompt( (int)PushNotificationPromptStatus.Accepted );
			SettingsCanvasScript settingsCanvas = Application.SystemServices.SceneResources.UIManager.SettingsCanvas as SettingsCanvasScript;
			settingsCanvas.SetNotifications();

		    // Closing fires OnWindowClosed, so the canvas is returned before
		    // RegisterForNotifications is called.
		    Window.Close();

			Application.SystemServices.PushNotificationService.RegisterForNotifications();
		}
	}
}
