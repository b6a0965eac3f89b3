/*
 * Blocking message for a missing connection. Create instantiates the prefab, initializes it, and
 * sets an opening action that closes the GameCenter canvas window. OnClick closes this window and
 * then posts an engine Terminate message.
 */
using Sugar.Common;
using Sugar.Services;
using Sugar.Services.Engine;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
	public class NoInternetConnectionCanvasScript : BaseCanvas
	{
		public Text Message;
		
		public static NoInternetConnectionCanvasScript Create( string layer, int sortingOrder )
		{
			GameObject gameObject = Instantiate( Resources.Load( "UI/MessageBox/Prefabs/NoInternetConnectionCanvas" ) ) as GameObject;

			// Uses the non-generic GetComponent with an as-cast, which yields null if the
			// component is missing.
			var canvasComponent = gameObject.GetComponent( typeof( NoInternetConnectionCanvasScript ) ) as NoInternetConnectionCanvasScript;

			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			// Runs each time this window begins opening, so the GameCenter canvas window is closed
			// before the message is shown.
			canvasComponent.Window.BeginOpenAction = ( ) =>
			{
				Application.SystemServices.SceneResources.UIManager.GameCenterCanvas.GetWindow().Close( true );
			};
			
			return canvasComponent;
		}

		public void OnClick()
		{
		    Window.Close();
			Messages.Post( MessageType.Engine, EngineMessage.Terminate, "NoInternetConnectionCanvas" );
		}
	}
}
