/*
 * Upgrade prompt canvas. Create instantiates the prefab and sets a BeginOpenAction on its window
 * before Initialize runs. GoToAppStoreClick opens the store link only on the iPhone player, then
 * posts an engine Terminate message on every platform.
 */
using RuntimePlatform = UnityEngine.RuntimePlatform;
using UnityEngine;
using Sugar.Common;
using Sugar.Services.Engine;

namespace Sugar.UI.Upgrade
{
	public class UpgradeCanvasScript : BaseCanvas
	{
		public static UpgradeCanvasScript Create( string layer, int sortingOrder )
		{
			GameObject gameObject = Instantiate( Resources.Load( "UI/Upgrade/Prefabs/UpgradeCanvas" ) ) as GameObject;
			
			UpgradeCanvasScript canvasComponent = gameObject.GetComponent<UpgradeCanvasScript>();
			
			canvasComponent.GetWindow().BeginOpenAction = () =>
			{
				var cloudMineService = Application.SystemServices.CloudMineService;
				var versionStr = Application.SystemServices.Version.ToString(4);
			};

			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			return canvasComponent;
		}

        private string itunesUrl = "http://www.game-updates.example/update/";


		/// <summary>
		/// On platforms other than the iPhone player no link opens, but Terminate is still posted
		/// with the "UpgradeToAppStore" tag.
		/// </summary>
		public void GoToAppStoreClick()
		{
			if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
			{
			    UnityEngine.Application.OpenURL( itunesUrl );
			}

			Messages.Post( MessageType.Engine, EngineMessage.Terminate, "UpgradeToAppStore" );
		}
	}
}
