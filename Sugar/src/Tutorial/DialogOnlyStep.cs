/*
 * Tutorial step that waits for the dialog manager's notification, then marks the button clicked
 * and evaluates.
 */
using UnityEngine;


namespace Sugar.Tutorial
{
/// <summary>
/// Step waits for the player to dismiss the dialog.
/// </summary>
public class DialogOnlyStep : DefaultStep 
{
	#region Methods
	
	public override void Setup ()
	{
		// IsReady keeps the handler from being wired twice.
		if (!IsReady) {
			
			DisableRayCaster();
			
			notifyTutorial = Application.SystemServices.SystemManager.DialogManager;
			// The handler unhooks itself before evaluating, so one dismissal gives one evaluation.
			notifyTutorial.Notify = ( param ) => {
				
				notifyTutorial.Notify = null;
				notifyTutorial = null;
				buttonClicked = true;
				Evaluate();
			};
			
			IsReady = notifyTutorial != null;
		}
	}
	
	#endregion
	
	public override string Cleanup()
	{
		return base.Cleanup();
	}
	
}
}
