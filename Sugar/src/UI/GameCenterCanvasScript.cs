/*
 * Prompt shown when the player is not signed in to the platform's game service, with log-in and
 * continue buttons. Create sets the headline by platform before initializing the canvas. Each
 * frame, Update moves the canvas to the TutorialUI or UI layer depending on whether a tutorial is
 * running and keeps its layered raycaster enabled. Logging in on Android posts an authenticate
 * message with a stored id. Elsewhere it opens the Game Center URL scheme and posts an engine
 * terminate message.
 */
using RuntimePlatform = UnityEngine.RuntimePlatform;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;
using Sugar.Services.GameCenter;
using Sugar.Services.Engine;

namespace Sugar.UI
{
	public class GameCenterCanvasScript : BaseCanvas
	{

		#region Public Fields

		public Text headline;

		#endregion

		#region Private Fields

		LayeredGraphicRaycaster raycaster;

		#endregion

		#region Public Methods

		public static GameCenterCanvasScript Create(string layer, int sortingOrder)
		{
			GameObject gameCenterCanvas = (GameObject)Instantiate(Resources.Load("UI/GameCenter/Prefabs/GameCenterCanvas"));
			GameCenterCanvasScript canvasComponent = gameCenterCanvas.GetComponent<GameCenterCanvasScript>();

			if(UnityEngine.Application.platform == RuntimePlatform.Android)
			{
				canvasComponent.headline.text = "You are not currently logged into Google Play Games.";
			}
			else
			{
				canvasComponent.headline.text = "You are not currently logged into GameCenter.";
			}
			
			Initialize (canvasComponent, layer, sortingOrder);
			
			return canvasComponent;
		}

		#endregion

		#region MonoBehaviour Methods

		void Update()
		{
			// Does nothing until the services, system manager and tutorial manager all exist.
			if (Application.SystemServices != null)
			{
				if(Application.SystemServices.SystemManager != null)
				{
					if(Application.SystemServices.SystemManager.TutorialManager != null)
					{
						Sugar.Tutorial.TutorialManager tutorialManager = Application.SystemServices.SystemManager.TutorialManager;
						string uiLayerName;
						if(tutorialManager.TutorialRunning)
						{
							uiLayerName = "TutorialUI";
						}
						else
						{
							uiLayerName = "UI";
						}

						// Applied every frame, so the canvas follows the tutorial starting or
						// stopping.
						tutorialManager.MoveToLayer(gameObject, uiLayerName);

						if(raycaster == null)
						{
							// Cached after the first successful lookup, then re-enabled every
							// frame so that anything that disables it is undone.
							raycaster = GetComponent<LayeredGraphicRaycaster>();
						}

						if(raycaster != null)
						{
							raycaster.enabled = true;
						}
					}
				}
			}
		}

		#endregion

		#region Event Handlers

		public void OnLogInClick ()
		{
			// The window closes before either platform path, so the prompt is gone whichever path
			// runs.
			Window.Close();
			if(UnityEngine.Application.platform == RuntimePlatform.Android)
			{
				UserCredentials credentials = new UserCredentials();
				string id = credentials.GetHighestPrivilagedId();

				Messages.Post (MessageType.GameCenter, GameCenterMessage.Authenticate, id);
			}
			else
			{
				UnityEngine.Application.OpenURL("gamecenter:");
				Messages.Post(MessageType.Engine, EngineMessage.Terminate, "OpenGameCenter");
			}
		}

		public void OnContinueClick ()
		{
			// Only dismisses the prompt; no sign-in is attempted.
			Window.Close();
		}

		#endregion
	}
}
