/*
 * Dialog-only tutorial step that also points an arrow at the first configured button when the
 * tutorial manager can find it.
 */
using UnityEngine;
using DG.Tweening;

namespace Sugar.Tutorial
{
	public class PrestigeStep : DialogOnlyStep
	{	
		
		public override void Setup ()
		{
			base.Setup ();
			SetupDefaultArrow();
		}
		
		protected override void SetupDefaultArrow()
		{
			// The arrow is named "Step" plus the step id, so step 12 gives "Step12". Nothing is
			// drawn when the button is not found.
			INotifyTutorial notify = Application.SystemServices.SystemManager.TutorialManager.Find(StepInfo.PanelNames[0], StepInfo.ButtonNames[0]);
			if(notify != null)
			{
				Component notifyComponent = notify as Component;
				Application.SystemServices.SystemManager.TutorialManager.CreateArrow("Step" + StepInfo.Step, StepInfo.ArrowInfos[0], notifyComponent.gameObject, false);
			}
		}
	}
}
