/*
 * Dialog-only tutorial step that, on setup, opens a circle highlight image and shows the HUD
 * earning panel; on cleanup it hides the panel and closes the image before base cleanup runs.
 */
using UnityEngine;
using Sugar.UI.Tutorial;
using Sugar.UI;


namespace Sugar.Tutorial
{
/// <summary>
/// Shows the earning panel with a highlight until the dialog is dismissed.
/// </summary>
public class CloseEarningPanel : DialogOnlyStep 
{
	#region Fields

	TutorialImageScript tutorialImage;
	
	#endregion
	
	public override void Setup ()
	{
		base.Setup ();
		
		tutorialImage = TutorialImageScript.CreateCircle ();
		tutorialImage.GetWindow().Open (true);
		
		// The as cast yields null if the HUD canvas is another type, and the next call would then
		// throw.
		HudMainCanvasScript hudMainCanvas = Application.SystemServices.SceneResources.UIManager.HudMainCanvas as HudMainCanvasScript;
		hudMainCanvas.ShowEarningPanel (true);
	}
	
	public override string Cleanup ()
	{
		HudMainCanvasScript hudMainCanvas = Application.SystemServices.SceneResources.UIManager.HudMainCanvas as HudMainCanvasScript;
		hudMainCanvas.ShowEarningPanel (false);
		
		// tutorialImage is assigned only in Setup, so Cleanup depends on Setup having run first.
		tutorialImage.GetWindow ().Close (true);
		
		return base.Cleanup ();
	}
}
}
