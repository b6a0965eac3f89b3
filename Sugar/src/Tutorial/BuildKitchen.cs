/*
 * Tutorial step that, on setup, raises the bank balance to the selected blueprint room's cost so
 * the room can be afforded, and completes at most once.
 */
using UnityEngine;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.BuildMode.Rooms;
using Sugar.WorldObjects.BuildMode.Blueprints;

namespace Sugar.Tutorial
{
/// <summary>
/// Ensures the player can afford the selected room.
/// </summary>
public class BuildKitchen : DefaultStep
{
	#region Methods
	
	public override void Setup()
	{
		base.Setup();
		
		var assetCanvas = Application.SystemServices.SystemManager.BuildModeManager.BlueprintManager.BlueprintController;
		var room = assetCanvas.SelectedRoom;
		var bankController = Application.SystemServices.GlobalData.Bank1;
		var price = room.Cost;
		
		// Only raises the balance: with a cost of 500 and a balance of 200, the balance becomes
		// 500; a balance of 800 is left as it is.
		if (bankController.Balance < price) 
		{
			bankController.Balance = price;
		}
	}
	
	protected override void CompleteAndNotify ()
	{
		// Setting IsComplete and clearing Completed after the first call stops repeat
		// notifications.
		if (!IsComplete && Completed != null)
		{
			IsComplete = true;
			Completed(StepInfo.TutorialMode, StepInfo.Step);
			Completed = null;
		}
	}
	
	#endregion
}
}
