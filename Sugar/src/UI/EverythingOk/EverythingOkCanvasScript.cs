/*
 * Confirmation canvas: Create instantiates its prefab and initializes it with the given layer and
 * sorting order; OnClick closes its window.
 */
using UnityEngine;

using Sugar.Common;
using Sugar.UI.Tasks;

namespace Sugar.UI.EverythingOk
{
	public class EverythingOkCanvasScript : BaseCanvas
	{

        #region cTor

        public static EverythingOkCanvasScript Create( string layer, int sortingOrder )
		{
            GameObject gameObject = Instantiate(Resources.Load("UI/EverythingOk/Prefabs/EverythingOkCanvas")) as GameObject;

            EverythingOkCanvasScript canvasComponent = gameObject.GetComponent<EverythingOkCanvasScript>();

			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			return canvasComponent;
		}
		#endregion
		/// <summary>
		/// Only closes the window; no other state changes.
		/// </summary>
		public void OnClick()
		{
			Window.Close ();
		}
	}
}
