using Sugar.WorldObjects;
using Sugar.Common;
using UnityEngine;
using Sugar.UI.Quests;
using Sugar.UI;
using Sugar.UI.Tasks;

namespace Sugar.Tutorial
{
    public class TutorialCStep2 : CameraPansToLevelZeroCamp
    {
        /// <summary>
        /// Setting the wall state from "Up" to "Down" here makes its change fire before the base
        /// camera pan.
        /// </summary>
        public override void Setup()
        {
            // if the wall isn't down we do it now for the first time - to trigger that event

            if (Application.SystemServices.GlobalData.WallState.Current == "Up")
            {
                Application.SystemServices.GlobalData.WallState.Set("Down");
            }

            base.Setup();
        }
    }
}
