/*
 * After the base position handling, an item whose parent is the world controller is marked valid
 * and its invalid-location flag is cleared, whatever the base check decided.
 */
using UnityEngine;
using Sugar.Services;
using Sugar.Common;
using Sugar.Tasks;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Worlds;

namespace Sugar.WorldObjects.Items
{
	public class DraggableItemTutorialScript : DraggableItemScript
	{
		protected override void HandleNewPosition(Vector3 newPosition)
		{
			base.HandleNewPosition(newPosition);
			
			if(RenderedObject2D.Controller.Parent is WorldController)
			{
				LocationValid = true;
				RenderedObject2D.SetInvalidLocationFlag(!LocationValid);
			}
		}
	}
}
