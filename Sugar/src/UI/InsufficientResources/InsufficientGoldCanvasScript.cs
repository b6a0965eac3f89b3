/*
 * Insufficient-gold canvas whose only behavior is Create: it loads and instantiates the prefab,
 * fetches this component and initializes it with the given layer and sorting order.
 */
using UnityEngine;

using Sugar.Common;
using Sugar.UI.Tasks;

namespace Sugar.UI.InsufficientResources
{
	public class InsufficientGoldCanvasScript : BaseCanvas
	{
        public static InsufficientGoldCanvasScript Create( string layer, int sortingOrder )
		{
            GameObject gameObject = Instantiate(Resources.Load("UI/InsufficientResources/Prefabs/InsufficientGoldCanvas")) as GameObject;

            InsufficientGoldCanvasScript canvasComponent = gameObject.GetComponent<InsufficientGoldCanvasScript>();

			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			return canvasComponent;
		}
	}
}
