/*
 * Tutorial step that lowers the wall, disables the raycaster and waits on the first listed button.
 * It becomes ready only once that button is found.
 */
using DG.Tweening;
using UnityEngine;

namespace Sugar.Tutorial
{
	public class NoArrowStep : DefaultStep
	{
		public override void Setup ()
		{
            if (!IsReady)
            {
                Application.SystemServices.GlobalData.WallState.Set("Down");
                DisableRayCaster();

                SetupButton(StepInfo.PanelNames[0], StepInfo.ButtonNames[0]);

                IsReady = notifyTutorial != null;
            }
		}
	}
}
