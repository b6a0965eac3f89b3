/*
 * Create builds the second alert from its prefab and initializes it. OnCloseDORRIVIO posts an
 * engine Terminate message tagged with this alert's name. OnRiskIT closes the window and posts
 * MasterUUIDAlertIgnored on the CloudMine channel, so cloud handling learns that the player chose
 * to continue.
 */
using UnityEngine;
using Sugar.Services.Engine;
using Sugar.Common;
using Sugar.Services.CloudMine;

namespace Sugar.UI.MasterUUID
{
	/// <summary>
	/// Displays the second alert to the user that his MasterUUID is wrong
	/// </summary>
	public class MasterUUIDSecondAlertCanvasScript : BaseCanvas
	{
	    public static MasterUUIDSecondAlertCanvasScript Create( string layer, int sortingOrder )
		{
			GameObject gameObject = Instantiate( Resources.Load( "UI/MasterUUID/Prefabs/MasterUUIDSecondAlertCanvas" ) ) as GameObject;

			MasterUUIDSecondAlertCanvasScript canvasComponent = gameObject.GetComponent<MasterUUIDSecondAlertCanvasScript>();
			
			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			return canvasComponent;
		}

        public void OnCloseDORRIVIO()
        {
            Messages.Post(MessageType.Engine, EngineMessage.Terminate, "MasterUUIDSecondAlert");
        }

        /// <summary>
        /// The window is closed before the message is posted, and the message carries no payload.
        /// </summary>
        public void OnRiskIT()
	    {
            Window.Close();

            Messages.Post( MessageType.CloudMine, CloudMineMessage.MasterUUIDAlertIgnored );
	    }
	}
}
