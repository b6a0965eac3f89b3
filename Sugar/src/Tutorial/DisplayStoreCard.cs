using UnityEngine;
using Sugar.UI.Tutorial;


namespace Sugar.Tutorial
{
/// <summary>
/// Shows a store card image until the dialog is dismissed.
/// </summary>
public class DisplayStoreCard : DialogOnlyStep 
{
	#region Fields
	
	TutorialImageScript tutorialImage;
	
	#endregion
	
	
	#region implemented abstract members of AbstractTutorialStep
	
	public override void Setup()
	{
		// Base Setup hooks dialog dismissal, and the card stays open until Cleanup runs.
		base.Setup();
		
		tutorialImage = TutorialImageScript.CreateCard ();
		tutorialImage.GetWindow().Open (true);
	}
	
	public override string Cleanup ()
	{
		// Closes the card that Setup opened, before base cleanup runs.
		tutorialImage.GetWindow().Close(true);
		
		return base.Cleanup ();
	}
	#endregion
}
}
