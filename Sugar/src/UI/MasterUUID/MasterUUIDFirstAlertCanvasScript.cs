/*
 * Create builds the first alert from its prefab and initializes it. OnOK posts an engine Terminate
 * message. StartPlayingAnyway closes this alert and opens the second alert canvas, which gives the
 * player one more choice before continuing.
 */
using UnityEngine;
using Sugar.Services.Engine;
using Sugar.Common;

namespace Sugar.UI.MasterUUID
{
	/// <summary>
	/// Displays the first alert to the user that his MasterUUID is wrong
	/// </summary>
	public class MasterUUIDFirstAlertCanvasScript : BaseCanvas
	{
	    public static MasterUUIDFirstAlertCanvasScript Create( string layer, int sortingOrder )
		{
			GameObject gameObject = Instantiate( Resources.Load( "UI/MasterUUID/Prefabs/MasterUUIDFirstAlertCanvas" ) ) as GameObject;

			MasterUUIDFirstAlertCanvasScript canvasComponent = gameObject.GetComponent<MasterUUIDFirstAlertCanvasScript>();

			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			return canvasComponent;
		}

	    public void OnOK()
	    {
	        // The string is passed along with the Terminate message and names this alert.
	        Messages.Post(MessageType.Engine, EngineMessage.Terminate, "MasterUUIDFirstAlert");
	    }

	    public void StartPlayingAnyway()
	    {
	        Window.Close();

            // Opened only after this window's Close call has been made.
            Application.SystemServices.SceneResources.UIManager.MasterUUIDSecondAlertCanvas.GetWindow().Open();
	    }
	}
}
